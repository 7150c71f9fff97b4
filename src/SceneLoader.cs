using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Class for loading between scnes in the game
/// </summary>
public class SceneLoader : MonoBehaviour
{
    /// <summary>
    /// Method for loading between scenes with buildIndex
    /// </summary>
    /// <param name="buildIndex"></param>
    public void LoadSceneByIndex(int buildIndex)
    {
        SceneManager.LoadScene(buildIndex);

        // Resetting input and time scale here undoes the pause state, since a pause menu may have
        // set timeScale to zero and disabled input before the load.
        PlayerInteractionController.InputEnabled = true;
        Time.timeScale = 1;
    }


    /// <summary>
    /// Method for loading between scenes with sceneNames
    /// </summary>
    /// <param name="sceneName"></param>
    public void LoadSceneByName(string sceneName)
    {
        SceneManager.LoadScene(sceneName);

        PlayerInteractionController.InputEnabled = true;
        Time.timeScale = 1;
    }

    /// <summary>
    /// Method for restarting the current scene
    /// </summary>
    public void Reload()
    {
        // The theme handler is told the same scene is coming back, so it can treat a restart
        // differently from a change of scene.
        AudioManager.Instance.GetComponent<ThemeHandler>().SameScene = true;
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);

        PlayerInteractionController.InputEnabled = true;
        Time.timeScale = 1;
    }

    /// <summary>
    /// Method for exiting game
    /// </summary>
    public void Quit()
    {
        Application.Quit();
    }
}
