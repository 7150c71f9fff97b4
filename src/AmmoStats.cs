/*
 * Working copy of an ammo type's stats, built from an AmmoBase and then changed by upgrades and
 * adjacent-tile buffs without touching the asset. Damage is the only derived value: base damage
 * plus an additive buff, scaled by a multiplier and rounded. UpgradeAmmo keeps the better of the
 * old and new values for most main stats and adds the extra-stat increases. It also swaps in a new
 * AmmoInfo merged from the old one and the upgrade. Ammo.Init later copies the current values onto
 * a projectile.
 */
using UnityEngine;

public class AmmoStats
{
  // private integer
  private int damage;
  /// <summary>
  /// Additive bonus changed by ChangeBuffAmount. It starts at 0 and accumulates, so taking a buff
  /// away takes a negative amount.
  /// </summary>
  private int damageBuff;

  // private float
  private float damageBuffMultiplier;
  private float speed;
  private float explosionRadius;
  private float coneRadius;
  private float coneAngle;
  private float slowMultiplier;

  // crit and bounce values
  private int critChance;
  private float critDamageMultiplier;
  private int bounceAmount;

  // private string
  private string dotVFXKey;

  // private floats
  private float dotTime;

  // private int
  private int dotPrio;
  /// <summary>
  /// dotPrio is never read from the asset. It starts at 0 and rises by one each time an upgrade
  /// raises dotDamage.
  /// </summary>
  private int dotDamage;

  // private dotType
  private DotType dotType;

  // private AmmoInfo
  private AmmoInfo ammoInfo;

  // private bool
  private bool canSlowBoss;

  // Constructor to copy AmmoBase
  public AmmoStats(AmmoBase ammoBase)
  {
    // Setting damage
    damage = ammoBase.BaseDamage;

    // setting speed
    speed = ammoBase.Speed;

    // Aoe damage
    explosionRadius = ammoBase.ExplosionRadius;

    // Aoe cone damage
    coneRadius = ammoBase.ConeRadius;
    coneAngle = ammoBase.ConeAngle;

    // slow multiplier
    slowMultiplier = ammoBase.SlowMultiplier;

    // crit damage
    critChance = ammoBase.CritChance;
    critDamageMultiplier = ammoBase.CritDamageMultiplier;

    // bounce damage based on following target
    bounceAmount = ammoBase.BounceAmount;

    // Dot
    dotVFXKey = ammoBase.DotVFXKey;
    dotType = ammoBase.DotType;
    dotTime = ammoBase.DotTime;
    dotDamage = ammoBase.DotDamage;

    // Ammo info
    ammoInfo = ammoBase.AmmoInfo;
    // Boss slowing is off for every new instance; only UpgradeAmmo can turn it on.
    canSlowBoss = false;
    // The multiplier starts at 1, so Damage equals the base until a buff arrives; left at 0,
    // Damage would be 0.
    damageBuffMultiplier = 1;
  }

  public AmmoInfo AmmoInfo
  {
    get
    {
      return ammoInfo;
    }
  }

  public int Damage
  {
    get
    {
      // The buff is added before the multiplier, then rounded. For example, base 7, buff 2 and
      // multiplier 1.25 give 11.25, which rounds to 11. Mathf.RoundToInt rounds halves to the even
      // number, so 12.5 becomes 12.
      return Mathf.RoundToInt((damage + damageBuff) * damageBuffMultiplier);
    }
  }

  public float ExplosionRadius
  {
    get
    {
      return explosionRadius;
    }
  }

  public float ConeRadius
  {
    get
    {
      return coneRadius;
    }
  }

  public float ConeAngle
  {
    get
    {
      return coneAngle;
    }
  }

  public float Speed
  {
    get
    {
      return speed;
    }
  }

  public float SlowMultiplier
  {
    get
    {
      return slowMultiplier;
    }
  }

  public bool CanSlowBoss
  {
    get
    {
      return canSlowBoss;
    }
  }

  public int CritChance
  {
    get
    {
      return critChance;
    }
  }

  public float CritDamageMultiplier
  {
    get
    {
      return critDamageMultiplier;
    }
  }

  public int BounceAmount
  {
    get
    {
      return bounceAmount;
    }
  }

  public string DotVFXKey
  {
    get
    {
      return dotVFXKey;
    }
  }

  public int DotDamage
  {
    get
    {
      return dotDamage;
    }
  }

  public float DotTime
  {
    get
    {
      return dotTime;
    }
  }

  public DotType DotType
  {
    get
    {
      return dotType;
    }
  }

  public int DotPrio
  {
    get
    {
      return dotPrio;
    }
  }

  public void ChangeBuffAmount(AdjacentTilesBuff.StatToBuff statToBuff, float amount)
  {
    if (statToBuff == AdjacentTilesBuff.StatToBuff.Damage)
    {
      // Only the Damage stat is handled; other StatToBuff values are ignored. The cast truncates
      // toward zero, so 2.9 adds 2 and -2.9 subtracts 2.
      damageBuff += (int)amount;
    }
  }

  public void ChangeBuffMultiplier(AdjacentTilesBuff.StatToBuff statToBuff, float multiplier)
  {
    if (statToBuff == AdjacentTilesBuff.StatToBuff.Damage)
    {
      // Replaces rather than stacks: two buffs of 1.5 leave the multiplier at 1.5, not 2.25.
      damageBuffMultiplier = multiplier;
    }
  }

  /// <summary>
  /// Upgrades the ammo.
  /// </summary>
  /// <param name="ammoUpgrade">The ammo upgrade.</param>
  public void UpgradeAmmo(AmmoUpgrade ammoUpgrade)
  {
    // A new instance, so projectiles already holding the old AmmoInfo keep their settings.
    // GroundedEffects and ImpactEffectDuration are not in the initializer; they are set below.
    AmmoInfo newInfo = new AmmoInfo
    {
      PrefabKey = ammoInfo.PrefabKey,
      DamageDelay = ammoInfo.DamageDelay,
      ImpactEffectKey = ammoInfo.ImpactEffectKey,
      ImpactSoundName = ammoInfo.ImpactSoundName,
      DotImpactEffectKey = ammoInfo.DotImpactEffectKey
    };

    // An empty string on the upgrade means keep the current key.
    if (ammoUpgrade.PrefabKey != "")
    {
      newInfo.PrefabKey = ammoUpgrade.PrefabKey;
    }
    if (ammoUpgrade.ImpactEffectKey != "")
    {
      newInfo.ImpactEffectKey = ammoUpgrade.ImpactEffectKey;
    }
    if (ammoUpgrade.ImpactSoundName != "")
    {
      newInfo.ImpactSoundName = ammoUpgrade.ImpactSoundName;
    }
    // A zero delay on the upgrade means keep the current delay.
    if (ammoUpgrade.DamageDelay != 0)
    {
      newInfo.DamageDelay = ammoUpgrade.DamageDelay;
    }
    // Grounded effects carry over: once either the old info or the upgrade has them, the merged
    // info keeps them. This reads the old info, because the swap happens later.
    if (ammoUpgrade.GroundedEffects || AmmoInfo.GroundedEffects)
    {
      newInfo.GroundedEffects = true;
    }
    // An upgrade left at the 2.0 default keeps the current duration. Any other value replaces it,
    // shorter ones included.
    if (ammoUpgrade.ImpactEffectDuration != 2.0f)
    {
      newInfo.ImpactEffectDuration = ammoUpgrade.ImpactEffectDuration;
    }
    else
    {
      newInfo.ImpactEffectDuration = ammoInfo.ImpactEffectDuration;
    }

    // The swap happens only after every merge, because the checks above read the old instance.
    ammoInfo = newInfo;

    #region Main Stats
    // if ammoUpgrade bounceAmount is greater than what we currently have, we change our value, otherwise no change is needed
    if (bounceAmount < ammoUpgrade.BounceAmount)
    {
      bounceAmount = ammoUpgrade.BounceAmount;
    }

    if (critChance < ammoUpgrade.CritChance)
    {
      critChance = ammoUpgrade.CritChance;
    }

    if (critDamageMultiplier < ammoUpgrade.CritDamageMultiplier)
    {
      critDamageMultiplier = ammoUpgrade.CritDamageMultiplier;
    }

    // Slow is the one main stat kept at its lower value. Current 0.8 with an upgrade of 0.5 gives
    // 0.5, while an upgrade of 1 changes nothing.
    if (slowMultiplier > ammoUpgrade.SlowMultiplier)
    {
      slowMultiplier = ammoUpgrade.SlowMultiplier;
    }

    // Only a true value is copied, so once canSlowBoss is set it stays true.
    if (ammoUpgrade.CanSlowBoss)
    {
      canSlowBoss = ammoUpgrade.CanSlowBoss;
    }

    if (ammoUpgrade.DotTime > dotTime)
    {
      dotTime = ammoUpgrade.DotTime;
    }

    if (ammoUpgrade.DotDamage > dotDamage)
    {
      dotDamage = ammoUpgrade.DotDamage;
      // dotPrio counts the upgrades that raised dot damage. An upgrade with equal or lower dot
      // damage leaves both values unchanged.
      dotPrio++;
    }
    #endregion

    #region Extra Stats
    // The extra stats add on every call and stack. For example, two upgrades of +5 damage on base
    // 10 give 20, and a negative increase lowers the stat.
    damage += ammoUpgrade.DamageIncrease;

    explosionRadius += ammoUpgrade.ExplosionRadiusIncrease;

    speed += ammoUpgrade.SpeedIncrease;

    coneRadius += ammoUpgrade.ConeRadiusIncrease;

    coneAngle += ammoUpgrade.ConeAngleIncrease;
    #endregion
  }
}
