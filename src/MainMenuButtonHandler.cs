/*
 * Routes main menu button clicks to the campaign scene, the achievements window, the settings
 * panel and the credits panel. It also lets Escape close the settings panel and the achievements
 * list. Start caches the sibling SceneLoader and the achievement list component on the
 * AchievementManager singleton, so Update and the button methods need Start to have run first.
 */
using UnityEngine;

public class MainMenuButtonHandler : MonoBehaviour
{
    [SerializeField] private GameObject settingsUI;
    [SerializeField] private GameObject creditsUI;
    private SceneLoader loader;
    private AchievementManager achievementMenu;
    private AchievenmentListIngame achievenmentListIngame;

    private void Start()
    {
        loader = GetComponent<SceneLoader>();
        achievementMenu = AchievementManager.instance;
        achievenmentListIngame = achievementMenu.GetComponent<AchievenmentListIngame>();
    }

    private void Update()
    {
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            if (settingsUI.activeSelf)
            {
                settingsUI.SetActive(false);
            }

            // This is checked separately from the settings panel, so one Escape press can close
            // both at once.
            if (achievenmentListIngame.enabled)
            {
                achievenmentListIngame.CloseWindow(true);
            }
        }
    }

    public void GoToCampaign()
    {
        loader.LoadSceneByName("Campaign");
    }

    public void OpenAchievements()
    {
        achievenmentListIngame.OpenWindow();
    }

    public void OpenSettings()
    {
        settingsUI.SetActive(true);
    }

    public void ToggleCredits(bool toggle)
    {
        creditsUI.SetActive(toggle);
    }
}
