/*
 * Holds the stats of one fired projectile on a pooled MonoBehaviour. Init copies each value out of
 * an AmmoStats, so later buffs or upgrades to that AmmoStats reach this projectile only when Init
 * is called again. The FireAt overloads are virtual entry points. In this class each overload only
 * returns the object to the ObjectPooler, under AmmoInfo.PrefabKey, when there is nothing to hit.
 * Init must run before any FireAt, because that return reads AmmoInfo.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Ammo : MonoBehaviour
{
  public AmmoInfo AmmoInfo
  {
    get;
    private set;
  }

  public int Damage
  {
    get;
    private set;
  }

  public float ExplosionRadius
  {
    get;
    private set;
  }

  public float ConeRadius
  {
    get;
    private set;
  }

  public float ConeAngle
  {
    get;
    private set;
  }

  public float Speed
  {
    get;
    private set;
  }

  public float SlowMultiplier
  {
    get;
    private set;
  }

  public bool CanSlowBoss
  {
    get;
    private set;
  }

  public int CritChance
  {
    get;
    private set;
  }

  public float CritDamageMultiplier
  {
    get;
    private set;
  }

  public int BounceAmount
  {
    get;
    private set;
  }

  public string DotVFXKey
  {
    get;
    private set;
  }

  public float DotTime
  {
    get;
    private set;
  }

  public int DotDamage
  {
    get;
    private set;
  }

  public DotType DotType
  {
    get;
    private set;
  }

  public int DotPrio
  {
    get;
    private set;
  }

  /// <summary>
  /// Damage is read once, already buffed and rounded, so it does not follow later buff changes. For
  /// example, base 10, buff 2 and multiplier 1.5 store 18. AmmoInfo keeps the instance held at this
  /// moment, and a later UpgradeAmmo swaps in a new one that this projectile never sees.
  /// </summary>
  public void Init(AmmoStats ammoStats)
  {
    this.AmmoInfo = ammoStats.AmmoInfo;
    Damage = ammoStats.Damage;
    ExplosionRadius = ammoStats.ExplosionRadius;
    ConeRadius = ammoStats.ConeRadius;
    ConeAngle = ammoStats.ConeAngle;
    Speed = ammoStats.Speed;
    SlowMultiplier = ammoStats.SlowMultiplier;
    CanSlowBoss = ammoStats.CanSlowBoss;
    CritChance = ammoStats.CritChance;
    CritDamageMultiplier = ammoStats.CritDamageMultiplier;
    BounceAmount = ammoStats.BounceAmount;
    DotTime = ammoStats.DotTime;
    DotDamage = ammoStats.DotDamage;
    DotVFXKey = ammoStats.DotVFXKey;
    this.DotType = ammoStats.DotType;
    DotPrio = ammoStats.DotPrio;
  }

  /// <summary>
  /// Fires the ammo at a specified target
  /// </summary>
  /// <param name="_target">The enemy target receiving damage</param>
  public virtual void FireAt(Transform _target)
  {
    // A null target sends the projectile straight back to its pool and ends the call. A live
    // target falls through with no action in this base version.
    if (_target == null)
    {
      ObjectPooler.Instance.ReturnPoolObject(AmmoInfo.PrefabKey, gameObject);
      return;
    }
  }

  /// <summary>
  /// Fire at target with explosion effect index
  /// </summary>
  public virtual void FireAt(Transform _target, int effectIndex)
  {
    // Same null-target handling as the single-target overload; effectIndex is not read here.
    if (_target == null)
    {
      ObjectPooler.Instance.ReturnPoolObject(AmmoInfo.PrefabKey, gameObject);
      return;
    }
  }

  public virtual void FireAt(Transform _target, Transform buildingTransform)
  {
    // Same null-target handling; buildingTransform is not read here.
    if (_target == null)
    {
      ObjectPooler.Instance.ReturnPoolObject(AmmoInfo.PrefabKey, gameObject);
      return;
    }
  }

  /// <summary>
  /// Fires the ammo at a list of enemy hitboxes
  /// </summary>
  /// <param name="enemyHitboxes">All enemy hitboxes to receive damage</param>
  public virtual void FireAt(IEnumerable<EnemyHitbox> enemyHitboxes)
  {
    // Count() enumerates the whole sequence just to test for emptiness. An empty sequence returns
    // the projectile to its pool.
    if (enemyHitboxes.Count() == 0)
    {
      ObjectPooler.Instance.ReturnPoolObject(AmmoInfo.PrefabKey, gameObject);
      return;
    }
  }
}
