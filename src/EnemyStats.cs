/*
 * Holds an enemy's tuned values and its current speed. A slow lowers that speed for slowDuration
 * seconds, and then Update restores the base speed. OnEnable resets both each time the object is
 * enabled, so a reused pooled enemy starts unslowed.
 */
using UnityEngine;

public class EnemyStats : MonoBehaviour
{
    [SerializeField] private int health = 10;
    [SerializeField] private float speed = 2f;
    [SerializeField] private int damage = 1;//lives taken when the enemy reaches the end
    [SerializeField] private int reward = 10;
    [SerializeField] private int dangerLevel = 1;
    [SerializeField] private bool isBoss;
    [SerializeField] private float slowDuration = 1f;

    private float slowTimeLeft;

    public int Health => health;
    public float Speed { get; private set; }
    public int Damage => damage;
    public int Reward => reward;
    public int DangerLevel => dangerLevel;

    private void OnEnable()
    {
        Speed = speed;
        slowTimeLeft = 0f;
    }

    private void Update()
    {
        if (slowTimeLeft <= 0f)
            return;

        slowTimeLeft -= Time.deltaTime;
        if (slowTimeLeft <= 0f)
            Speed = speed;
    }

    /// <summary>
    /// Every slow restarts the duration, so the speed comes back once no slow has come for that long.
    /// </summary>
    public void Slow(float multiplier, bool canSlowBoss)
    {
        if (isBoss && !canSlowBoss)
            return;

        // The base speed is multiplied, not the current one, so repeated slows do not stack. For
        // example, speed 2 with multiplier 0.5 gives 1, and so does a second slow.
        Speed = speed * multiplier;
        slowTimeLeft = slowDuration;
    }
}
