/*
 * Opens and closes a quit confirmation popup with Escape. This works only while no achievements,
 * settings or credits panel is active in the hierarchy and the previous fade has finished.
 * isAnimDone acts as a lock: FadeIn and FadeOut each clear it, and it is set again by
 * QuitPopupAnimEvents through IsAnimDone or by AnimationActive(0). Fading in starts by activating
 * the popup object, while fading out fires the animator's FadeOut trigger and leaves deactivation
 * to the animation event.
 */
using UnityEngine;
using UnityEngine.UI;

public class QuitPopupHandler : MonoBehaviour
{
    [SerializeField] private GameObject quitPopup;
    [SerializeField] private GameObject achievementsUI;
    [SerializeField] private GameObject settingUI;
    [SerializeField] private GameObject creditUI;

    private Animator animator;
    private bool isAnimDone;
    [SerializeField] private bool waitForAnimation = true;

    public bool IsAnimDone
    {
        set { isAnimDone = value; }
    }

    private void Awake()
    {
        animator = quitPopup.GetComponent<Animator>();
        // When waitForAnimation is on, the lock starts closed, so Escape, FadeIn and FadeOut do
        // nothing until an animation callback opens it.
        isAnimDone = !waitForAnimation;
    }

    private void Update()
    {
        bool isAchievementUIOpen = achievementsUI != null && achievementsUI.activeInHierarchy;
        bool isSettingsUIOpen = settingUI != null && settingUI.activeInHierarchy;
        bool isCreditsUIOpen = creditUI != null && creditUI.activeInHierarchy;
        
        if (isAnimDone
            && !isAchievementUIOpen
            && !isSettingsUIOpen
            && !isCreditsUIOpen
            && Input.GetKeyDown(KeyCode.Escape))
        {
            if (!quitPopup.activeSelf)
            {
                FadeIn();
            }
            else
            {
                FadeOut();
            }
        }
    }

    public void AnimationActive(int isActive)
    {
        // Zero unlocks input and any other value locks it.
        isAnimDone = (isActive == 0);
    }

    public void FadeIn()
    {
        if (isAnimDone)
        {
            quitPopup.SetActive(true);
            isAnimDone = false;
        }
    }

    public void FadeOut()
    {
        if (isAnimDone)
        {
            animator.SetTrigger("FadeOut");
            isAnimDone = false;
        }
    }

    public void QuitGame()
    {
        Application.Quit();
    }
}
