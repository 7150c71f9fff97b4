using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A component that controls the tweening of different objects at the begining of the game
/// </summary>
public class Fade : MonoBehaviour
{
    [Range(0f, 1f)]
    [SerializeField]
    private float startFade = 0;

    [Range(0f, 1f)]
    [SerializeField]
    private float endFade;

    [SerializeField]
    private float duration;

    [SerializeField]
    private float delay;

    LTDescr _tweenObject;

    private void Start()
    {
        OnFadeStart();

        // The delay is set after the tween is created because OnFadeStart returns no descriptor;
        // it still applies because the tween has not started yet.
        _tweenObject.setDelay(delay);
    }

    /// <summary>
    /// Method called when fading starts
    /// </summary>
    public void OnFadeStart()
    {
        // Input stays off until OnFadeEnd, so the player cannot click through the fade.
        PlayerInteractionController.InputEnabled = false;

        // A CanvasGroup is added on demand because alphaCanvas needs one to tween.
        if (gameObject.GetComponent<CanvasGroup>() == null)
        {
            gameObject.AddComponent<CanvasGroup>();

        }

        GetComponent<CanvasGroup>().alpha = startFade;

        _tweenObject = LeanTween.alphaCanvas(GetComponent<CanvasGroup>(), endFade, duration).setOnComplete(() => { OnFadeEnd(); });
    }

    /// <summary>
    /// Method called when fading ends
    /// </summary>
    public void OnFadeEnd()
    {
        PlayerInteractionController.InputEnabled = true;
        gameObject.SetActive(false);
        // The first-play achievement is unlocked each time the fade ends; repeated calls depend on
        // how Unlock treats an achievement already unlocked.
        AchievementManager.instance.Unlock("FirstTimePlaying");
    }
}
