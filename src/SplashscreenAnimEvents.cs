/*
 * Plays and fades the splash screen's sounds, fires the animator's second stage and loads the main
 * menu. Each public method either starts a named sound through AudioManager on one of the
 * serialized objects or fades that object's AudioSource volume. All fades go through the shared
 * Fade coroutine, which runs several at once. Start methods fade volume up from 0, and stop
 * methods fade it to 0 and then clear the clip.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SplashscreenAnimEvents : MonoBehaviour
{
    [SerializeField] private GameObject magicOrbLeft;
    [SerializeField] private GameObject magicOrbRight;
    [SerializeField] private GameObject amulet;
    [SerializeField] private GameObject hexaguardTitle;

    [Space(10)]
    [SerializeField] private SceneLoader sceneLoader;

    /// <summary>
    /// Set in Awake from this object, so StartSplashscreenPart2 needs an Animator on the same
    /// GameObject.
    /// </summary>
    private Animator animator;

    private void Awake()
    {
        animator = GetComponent<Animator>();
    }

    public void StartSplashscreenBackground(float fadeInTime)
    {
        AudioManager.Instance.PlaySound(gameObject, "SplashscreenBackground");

        // The fade uses this object's own AudioSource and takes it from 0 up to 0.05.
        StartCoroutine(Fade(gameObject.GetComponent<AudioSource>(), fadeInTime, 0f, 0.05f));
    }

    public void StopSplashscreenBackground(float fadeOutTime)
    {
        StartCoroutine(Fade(gameObject.GetComponent<AudioSource>(), fadeOutTime, 0.05f, 0f, false));
    }


    public void StartMagicOrbs(float fadeInTime)
    {
        AudioManager.Instance.PlaySound(magicOrbLeft, "MagicOrbs");
        AudioManager.Instance.PlaySound(magicOrbRight, "MagicOrbs");

        StartCoroutine(Fade(magicOrbLeft.GetComponent<AudioSource>(), fadeInTime, 0f, 0.1f));
        StartCoroutine(Fade(magicOrbRight.GetComponent<AudioSource>(), fadeInTime, 0f, 0.1f));
    }

    public void StopMagicOrbs(float fadeOutTime)
    {
        StartCoroutine(Fade(magicOrbLeft.GetComponent<AudioSource>(), fadeOutTime, 0.1f, 0f, false));
        StartCoroutine(Fade(magicOrbRight.GetComponent<AudioSource>(), fadeOutTime, 0.1f, 0f, false));
    }


    /// <summary>
    /// Sets the volume by lerping along elapsed/targetTime. For example, a 0 to 0.05 fade over 2
    /// seconds gives 0.0125 at 0.5 seconds. Lerp clamps the last frame's overshoot, so the fade
    /// ends exactly on the target. If targetTime is 0 or less, the loop never runs and the volume
    /// stays unchanged.
    /// </summary>
    private IEnumerator Fade(AudioSource audio, float targetTime, float currentVolume, float targetVolume, bool fadeIn = true)
    {
        float currentTime = 0f;

        while (currentTime < targetTime)
        {
            currentTime += Time.deltaTime;
            audio.volume = Mathf.Lerp(currentVolume, targetVolume, currentTime / targetTime);

            yield return null;
        }

        // Only the stop methods pass false. EndZoomIn keeps its clips after fading them to
        // silence.
        if (fadeIn == false)
        {
            audio.clip = null;
        }
    }

    public void StartAmuletFadeIn()
    {
        AudioManager.Instance.PlaySound(amulet, "AmuletFadeIn");
    }

    public void StartSplashscreenPart2()
    {
        animator.SetTrigger("Clicked");
    }

    public void StartZoomIn()
    {
        AudioManager.Instance.PlaySound(hexaguardTitle, "Wind");
        AudioManager.Instance.PlaySound(amulet, "MagicOrbs");
    }

    public void EndZoomIn()
    {
        StartCoroutine(Fade(hexaguardTitle.GetComponent<AudioSource>(), 0.2f, 1f, 0f));
        StartCoroutine(Fade(amulet.GetComponent<AudioSource>(), 0.2f, 0.1f, 0f));
    }

    public void GoToMainMenu()
	{
		sceneLoader.LoadSceneByName("MainMenu");
	}
}
