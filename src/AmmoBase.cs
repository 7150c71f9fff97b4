/*
 * Designer-made asset holding the starting stats for one kind of tower ammo. Each field is
 * serialized and exposed only through a read-only getter. AmmoStats copies these values in its
 * constructor and applies upgrades and buffs to its own copy, so the asset stays as authored. The
 * optional groups (area, slow, cone, bounce, damage over time) keep their defaults when left
 * unset.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Ammo", menuName = "Defenses/Tower/Create a new type of Ammo")]
public class AmmoBase : ScriptableObject
{
  [SerializeField] 
  private AmmoInfo ammoInfo;
  public AmmoInfo AmmoInfo 
  {
    get 
    {
      return ammoInfo;
    }
  }

  [SerializeField] 
  private int baseDamage;
  public int BaseDamage 
  {
    get 
    {
      return baseDamage;
    }
  }

  [SerializeField] 
  private float speed;
  public float Speed 
  {
    get 
    {
      return speed;
    }
  }

  /// <summary>
  /// Stored as a whole percentage from 0 to 100, not as a 0–1 fraction.
  /// </summary>
  [Range(0, 100)]
  [SerializeField]
  private int critChance;
  public int CritChance
  {
    get 
    {
      return critChance;
    }
  }

  /// <summary>
  /// New assets start at 2.
  /// </summary>
  [SerializeField]
  private float critDamageMultiplier = 2f;
  public float CritDamageMultiplier
  {
    get 
    {
      return critDamageMultiplier;
    }
  }

  [Header("AOE damage (Optional)")]
  [SerializeField] 
  private float explosionRadius;
  public float ExplosionRadius 
  {
    get 
    {
      return explosionRadius;
    }
  }

  #region Slow effect
  /// <summary>
  /// Limited to 0.01–1 and defaults to 1. AmmoStats.UpgradeAmmo only ever lowers this value,
  /// treating a smaller value as the better one.
  /// </summary>
  [Header("slow multiplier (Optional)")]
  [Range(0.01f, 1)]
  [SerializeField]
  private float slowMultiplier = 1f;
  public float SlowMultiplier
  {
    get
    {
      return slowMultiplier;
    }
  }
  #endregion

  #region Cone damage
  [Header("AOE cone damage (Optional)")]
  [SerializeField] 
  private float coneRadius;
  public float ConeRadius
  {
    get 
    {
      return coneRadius;
    }
  }

  /// <summary>
  /// Angle in degrees, from 0 to 360; it goes together with coneRadius.
  /// </summary>
  [Range(0, 360)]
  [SerializeField] 
  private float coneAngle;
  public float ConeAngle
  {
    get 
    {
      return coneAngle;
    }
  }
  #endregion

  #region Bounces
  [Header("zap amount (Optional)")]
  [SerializeField] 
  private int bounceAmount;
  public int BounceAmount 
  {
    get 
    {
      return bounceAmount;
    }
  }
  #endregion

  #region Dots
  /// <summary>
  /// There is no priority field here: AmmoStats starts DotPrio at 0 and raises it only through
  /// upgrades.
  /// </summary>
  [Header("dot effect (Optional)")]
  [SerializeField] 
  private string dotVFXKey;
  public string DotVFXKey 
  {
    get 
    {
      return dotVFXKey;
    }
  }

  [SerializeField] 
  private DotType dotType;
  public DotType DotType 
  {
    get
    {
      return dotType;
    }
  }

  [SerializeField] 
  private float dotTime;
  public float DotTime 
  {
    get 
    {
      return dotTime;
    }
  }

  [SerializeField] 
  private int dotDamage;
  public int DotDamage 
  {
    get 
    {
      return dotDamage;
    }
  }
  #endregion
}
