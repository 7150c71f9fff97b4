/*
 * Designer-made asset describing a playlist: a named set of audio clips plus the mixer group and
 * playback settings shared by all of them. Fields are serialized and read-only through getters; no
 * playback happens here.
 */
using UnityEngine;
using UnityEngine.Audio;

[CreateAssetMenu(fileName = "Playlist", menuName = "Playlist/Create a new Playlist")]
public class PlaylistBase : ScriptableObject
{
  [SerializeField]
  private string playlistName;
  public string PlaylistName
  {
    get 
    {
      return playlistName;
    }
  }

  /// <summary>
  /// The array itself is returned, not a copy, so callers share it with the asset.
  /// </summary>
  [SerializeField] 
  private AudioClip[] audioClips;
  public AudioClip[] AudioClips
  {
    get 
    {
      return audioClips;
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

  /// <summary>
  /// The curve is only stored here; nothing in this class evaluates it.
  /// </summary>
  [SerializeField] 
  private AnimationCurve curve;
  public AnimationCurve Curve
  {
    get 
    {
      return curve;
    }
  }
}
