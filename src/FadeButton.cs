using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A component that controls the fading effect of buttons
/// </summary>
public class FadeButton : MonoBehaviour
{
    [SerializeField]
    private bool waitForFadeIn = true;
    [SerializeField]
    private float fadeSpeed = 2f;
    [SerializeField]
    private float fadeOutAlpha = 0.7f;
    [SerializeField]
    private float fadeInAlpha = 1f;

    private bool waitingForFadeIn;
    private bool fadeIn;
    private bool fadeOut;

    private Button btn;
    private CanvasGroup canvasGroup;

    private void Awake()
    {
        btn = GetComponent<Button>();
        canvasGroup = GetComponent<CanvasGroup>();
    }

    private void OnEnable()
    {
        // Each enable starts at full alpha and, if configured, ignores hover until FadeInDone is
        // called by the entry fade.
        waitingForFadeIn = waitForFadeIn;
        canvasGroup.alpha = 1f;
    }

    private void Update()
    {
        if (waitingForFadeIn || (!fadeIn && !fadeOut))
        {
            return;
        }

        if (fadeIn)
        {
            // Alpha moves by fadeSpeed per second; at 2 and 60 fps that is about 0.033 per frame,
            // so 1 to 0.7 takes about 0.15 s.
            canvasGroup.alpha += Time.deltaTime * fadeSpeed;

            // The loop stops once past the target, so alpha may overshoot slightly; CanvasGroup
            // clamps it to 1.
            if (canvasGroup.alpha > fadeInAlpha)
            {
                fadeIn = false;
            }
        }

        if (fadeOut)
        {
            canvasGroup.alpha -= Time.deltaTime * fadeSpeed;

            if (canvasGroup.alpha < fadeOutAlpha)
            {
                fadeOut = false;
            }
        }
    }

    /// <summary>
    /// Method called when fading in ends
    /// </summary>
    public void FadeInDone()
    {
        waitingForFadeIn = false;
    }

    /// <summary>
    /// Method for activation of the hover effect on a button
    /// </summary>
    public void ActivateHoverEffect()
    {
        // Hovering dims the button toward fadeOutAlpha; leaving brightens it again.
        fadeIn = false;
        fadeOut = true;
    }

    /// <summary>
    /// Method for simulating button click
    /// </summary>
    public void Click()
    {
        // Click is forwarded only when the button has listeners set in the inspector; listeners
        // added from code are not counted here.
        if (btn != null && btn.onClick.GetPersistentEventCount() != 0)
        {
            btn.onClick.Invoke();
        }
    }

    /// <summary>
    /// Method for disactivation of the hover effect on a button
    /// </summary>
    public void DeactivateHoverEffect()
    {
        fadeIn = true;
        fadeOut = false;
    }
}
