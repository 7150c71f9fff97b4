using UnityEngine;

/// <summary>
/// Escape pauses and resumes a running level; the settings menu reaches the SceneLoader beside it.
/// </summary>
public class PauseMenu : MonoBehaviour
{
    [SerializeField] private GameObject pausePanel;
    [SerializeField] private GameObject settingsMenu;

    private bool paused;
    private float previousTimeScale = 1f;
    private bool previousInputEnabled = true;

    public SceneLoader SceneLoader { get; private set; }

    private void Awake()
    {
        SceneLoader = GetComponent<SceneLoader>();
    }

    private void Update()
    {
        // No pausing once the level has ended, and Escape does nothing while the settings are open.
        if (!Input.GetKeyDown(KeyCode.Escape) || GameStateManager.Instance.GameEnded || settingsMenu.activeSelf)
        {
            return;
        }

        if (paused)
        {
            Resume();
        }
        else
        {
            Pause();
        }
    }

    public void Pause()
    {
        paused = true;
        previousTimeScale = Time.timeScale;
        previousInputEnabled = PlayerInteractionController.InputEnabled;
        Time.timeScale = 0f;
        PlayerInteractionController.InputEnabled = false;
        pausePanel.SetActive(true);
    }

    public void Resume()
    {
        paused = false;
        Time.timeScale = previousTimeScale;
        PlayerInteractionController.InputEnabled = previousInputEnabled;
        pausePanel.SetActive(false);
    }
}
