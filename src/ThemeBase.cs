/*
 * Asset naming a theme's sound and the mixer snapshot to blend into when that theme starts; Theme
 * reads both in TransitionWithDelay.
 */
using UnityEngine;
using UnityEngine.Audio;

[CreateAssetMenu(fileName = "Theme", menuName = "Sound/Create a new Theme")]
public class ThemeBase : ScriptableObject
{
  [SerializeField]
  private string soundName;
  public string SoundName
  {
    get 
    {
      return soundName;
    }
  }

  [SerializeField]
  private AudioMixerSnapshot transitionSnapshot;
  public AudioMixerSnapshot TransitionSnapshot
  {
    get 
    {
      return transitionSnapshot;
    }
  }
}
