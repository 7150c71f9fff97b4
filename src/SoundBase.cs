/*
 * Designer-made asset for a single named sound: one clip, its mixer group and its playback
 * settings. It has the same settings as PlaylistBase, minus the curve, but for one clip. Each
 * field is read-only through its getter.
 */
using UnityEngine;
using UnityEngine.Audio;

[CreateAssetMenu(fileName = "Sound", menuName = "Sound/Create a new Sound")]
public class SoundBase : ScriptableObject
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
  private AudioClip audioClip;
  public AudioClip AudioClip
  {
    get 
    {
      return audioClip;
    }
  }

  [SerializeField] 
  private AudioMixerGroup audioMixerGroup;
  public AudioMixerGroup AudioMixerGroup
  {
    get 
    {
      return audioMixerGroup;
    }
  }

  [Range(0f, 1f)]
  [SerializeField]
  private float volume;
  public float Volume
  {
    get 
    {
      return volume;
    }
  }

  /// <summary>
  /// The slider limits pitch to 0.1–3 in the Inspector only.
  /// </summary>
  [Range(.1f, 3f)]
  [SerializeField]
  private float pitch;
  public float Pitch
  {
    get 
    {
      return pitch;
    }
  }

  /// <summary>
  /// 0 is fully 2D and 1 fully 3D, the same scale as AudioSource.spatialBlend.
  /// </summary>
  [Range(0f, 1f)]
  [SerializeField]
  private float spatialBlend;
  public float SpatialBlend
  {
    get 
    {
      return spatialBlend;
    }
  }

  [SerializeField]
  private bool loop;
  public bool Loop
  {
    get 
    {
      return loop;
    }
  }
}
