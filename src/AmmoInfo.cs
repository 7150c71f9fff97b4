/*
 * Serializable bundle of presentation settings for an ammo type: pool key, effect keys, sound
 * name, damage delay and impact-effect options. Unlike AmmoBase, it has public setters.
 * AmmoStats.UpgradeAmmo uses them to build a fresh instance merged from the old one and an
 * upgrade, instead of editing a shared instance in place.
 */
using UnityEngine;

[System.Serializable]
public class AmmoInfo
{
  /// <summary>
  /// Ammo uses this as the pool key when it hands a projectile back to the ObjectPooler.
  /// </summary>
  [SerializeField]
  private string prefabKey = "";
  public string PrefabKey
  {
    get
    {
      return prefabKey;
    }
    set
    {
      prefabKey = value;
    }
  }

  [SerializeField]
  private string impactEffectKey = "";
  public string ImpactEffectKey
  {
    get
    {
      return impactEffectKey;
    }
    set
    {
      impactEffectKey = value;
    }
  }

  [SerializeField]
  private string impactSoundName = "";
  public string ImpactSoundName
  {
    get
    {
      return impactSoundName;
    }
    set
    {
      impactSoundName = value;
    }
  }

  /// <summary>
  /// Min(0) limits only the Inspector; values set through the property are not checked.
  /// </summary>
  [Min(0f)]
  [SerializeField]
  private float damageDelay;
  public float DamageDelay
  {
    get
    {
      return damageDelay;
    }
    set
    {
      damageDelay = value;
    }
  }

  [SerializeField]
  private bool groundedEffects;
  public bool GroundedEffects
  {
    get
    {
      return groundedEffects;
    }
    set
    {
      groundedEffects = value;
    }
  }

  /// <summary>
  /// UpgradeAmmo reads an upgrade value equal to this 2.0 default as "keep the current duration".
  /// </summary>
  [SerializeField]
  private float impactEffectDuration = 2.0f;
  public float ImpactEffectDuration
  {
    get
    {
      return impactEffectDuration;
    }
    set
    {
      impactEffectDuration = value;
    }
  }

  [SerializeField]
  private string dotImpactEffectKey = "";
  public string DotImpactEffectKey
  {
    get
    {
      return dotImpactEffectKey;
    }
    set
    {
      dotImpactEffectKey = value;
    }
  }
}
