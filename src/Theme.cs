/*
 * Pairs a ThemeBase with the object that plays it. TransitionWithDelay waits for the end of the
 * frame, then blends the mixer to the theme's snapshot over one second. After that second it
 * starts the sound, unless the theme is already playing.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
public class Theme
{
  [SerializeField] 
  private ThemeBase themeBase;
  public ThemeBase ThemeBase
  {
    get 
    {
      return themeBase;
    }
  }

  [HideInInspector] 
  public GameObject AudioSourceObj;
  public bool Playing;

  public IEnumerator TransitionWithDelay()
  {
    yield return new WaitForEndOfFrame();

    themeBase.TransitionSnapshot.TransitionTo(1f);
    yield return new WaitForSeconds(1f);

    // Playing stops the sound from starting twice when the theme is transitioned to again. The
    // caller must set it back to false before the theme can play again.
    if (!Playing)
    {
      AudioManager.Instance.PlaySound(AudioSourceObj, themeBase.SoundName);
      Playing = true;
    }
  }
}
