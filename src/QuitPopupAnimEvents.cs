/*
 * Holds the quit popup's animation event callbacks. Each finished fade reopens the handler's input
 * lock, a fade-in makes the background button clickable, and a fade-out disables that button and
 * deactivates the popup.
 */
using UnityEngine;
using UnityEngine.UI;

public class QuitPopupAnimEvents : MonoBehaviour
{
    [SerializeField] private QuitPopupHandler quitPopupHandler;
    private Button quitPopupBackground;

    private void Awake()
    {
        quitPopupBackground = GetComponentInChildren<Button>();
        // The background button stays unclickable until FadedIn runs at the end of the fade-in.
        quitPopupBackground.interactable = false;
    }

    public void FadedIn()
    {
        quitPopupHandler.IsAnimDone = true;
        quitPopupBackground.interactable = true;
    }

    public void FadedOut()
    {
        quitPopupHandler.IsAnimDone = true;
        quitPopupBackground.interactable = false;
        gameObject.SetActive(false);
    }
}
