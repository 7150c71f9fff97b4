using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs the countdown before each wave, starts the waves through the WaveSpawner and completes the
/// level once the last wave is spawned and gone.
/// </summary>
public class SpawnManager : MonoBehaviour
{
    [SerializeField] private WaveSpawner waveSpawner;
    [SerializeField] private float countdownSeconds = 20f;//before each wave

    private float countdown;
    private bool countingDown;
    private bool levelCompleted;

    public static SpawnManager Instance { get; private set; }

    /// <summary>
    /// Waves started so far, so Waves[(int)CurrentWave] is the coming one.
    /// </summary>
    public float CurrentWave { get; private set; }
    public int MaxWave => waveSpawner.Waves.Length;
    public List<Enemy> CurrentEnemies { get; } = new List<Enemy>();

    private void Awake()
    {
        Instance = this;
    }

    private void Update()
    {
        if (levelCompleted || GameStateManager.Instance.GameEnded)
            return;

        if (countingDown)
        {
            countdown = Mathf.Max(0f, countdown - Time.deltaTime);
            if (countdown == 0f)
                StartWave();
        }
        else if (!waveSpawner.IsSpawning)
        {
            if (CurrentWave < MaxWave)
            {
                countdown = countdownSeconds;
                countingDown = true;
            }
            else if (CurrentEnemies.Count == 0 && PlayerManager.Instance.LifeAmount > 0)
            {
                levelCompleted = true;
                GameStateManager.Instance.LevelCompleted();
            }
        }
    }

    public float GetCurrentCountDown()
    {
        return countdown;
    }

    /// <summary>
    /// Ends the countdown early, so the wave starts on the next Update; returns the seconds that were left.
    /// </summary>
    public float GetAndResetCountdown()
    {
        float secondsLeft = countdown;
        countdown = 0f;
        return secondsLeft;
    }

    private void StartWave()
    {
        countingDown = false;
        CurrentWave++;
        waveSpawner.SpawnWave((int)CurrentWave - 1);
    }
}
