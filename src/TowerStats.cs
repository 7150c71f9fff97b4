/*
 * Tracks a tower's live stats: OnEnable copies base values from the serialized TowerBase and
 * resets all buffs, adjacent-tile buffs then adjust additive amounts and multipliers, and upgrades
 * add permanently to the copied values. Getters combine base and buff on each read. Damage buffs
 * go to the AmmoStats built from the base ammo.
 */
using UnityEngine;

public class TowerStats : MonoBehaviour
{

    [SerializeField] private TowerBase towerBase;
    private float range;
    private float rangeBuff;
    private float fireRate;
    private float fireRateBuff;
    private float fireRateBuffMultiplier;
    private int meleeDamage;
    private float meleeDamageMultiplier;
    private int towerCost;
    private int sellValue;
    private AmmoStats ammoStats;
    private TowerInfo towerInfo;

    /// <summary>
    /// Runs on every enable, so re-enabling resets upgrades and buffs to TowerBase values.
    /// </summary>
    private void OnEnable()
    {
        range = towerBase.Range;
        fireRate = towerBase.FireRate;
        meleeDamage = towerBase.MeleeDamage;
        towerCost = towerBase.TowerCost;
        sellValue = towerBase.SellValue;
        ammoStats = new AmmoStats(towerBase.Ammo);
        towerInfo = towerBase.TowerInfo;

        fireRateBuff = 0;
        fireRateBuffMultiplier = 1;
        meleeDamageMultiplier = 1;
        rangeBuff = 0;
    }

    public TowerInfo TowerInfo { get { return towerInfo; } }
    public float Range { get { return range + rangeBuff; } }
    /// <summary>
    /// The additive buff applies before the multiplier, so fire rate 2, buff 0.5 and multiplier 1.2
    /// give 3.
    /// </summary>
    public float FireRate { get { return (fireRate + fireRateBuff) * fireRateBuffMultiplier; } }

    /// <summary>
    /// For example, 7 melee damage with multiplier 1.2 gives 8.4, rounded to 8.
    /// </summary>
    public int MeleeDamage { get { return Mathf.RoundToInt(meleeDamage * meleeDamageMultiplier); } }
    public AmmoStats AmmoStats { get { return ammoStats; } }
    public int TowerCost { get { return towerCost; } }
    /// <summary>
    /// Reads the unupgraded cost from TowerBase, while TowerCost also includes the upgrade costs
    /// added so far.
    /// </summary>
    public int TowerBaseCost { get { return towerBase.TowerCost; } }
    public int SellValue { get { return sellValue; } }

    public void ChangeBuffAmount(AdjacentTilesBuff.StatToBuff statToBuff, float amount)
    {
        if (statToBuff == AdjacentTilesBuff.StatToBuff.FireRate)
        {
            fireRateBuff += amount;
        }
        else if (statToBuff == AdjacentTilesBuff.StatToBuff.Damage)
        {
            ammoStats.ChangeBuffAmount(AdjacentTilesBuff.StatToBuff.Damage, amount);
        }
        else if (statToBuff == AdjacentTilesBuff.StatToBuff.Range)
        {
            rangeBuff += amount;
            // The selection indicators are redrawn because the effective range has changed.
            DefenseSelection.Instance.SetIndicators();
        }
    }

    public void ChangeBuffMultiplier(AdjacentTilesBuff.StatToBuff statToBuff, float multiplier)
    {
        if (statToBuff == AdjacentTilesBuff.StatToBuff.FireRate)
        {
            // Multipliers replace the previous value rather than stacking, unlike amounts, and
            // passing 1 restores the unbuffed stat.
            fireRateBuffMultiplier = multiplier;
        }
        else if (statToBuff == AdjacentTilesBuff.StatToBuff.Damage && GetComponent<MeleeTower>())
        {
            ammoStats.ChangeBuffMultiplier(AdjacentTilesBuff.StatToBuff.Damage, multiplier);
            meleeDamageMultiplier = multiplier;
        }
        else if (statToBuff == AdjacentTilesBuff.StatToBuff.Damage)
        {
            ammoStats.ChangeBuffMultiplier(AdjacentTilesBuff.StatToBuff.Damage, multiplier);
        }
    }

    public void UpgradeTower(TowerUpgradeBase towerUpgrade)
    {
        // Carries over the current info so later upgrades build on earlier ones.
        TowerInfo newTowerInfo = new()
        {
            TargetTypes = TowerInfo.TargetTypes,
            FireSoundName = TowerInfo.FireSoundName,
            PrefabKey = TowerInfo.PrefabKey,
            TowerImage = TowerInfo.TowerImage,
            TowerName = TowerInfo.TowerName,
            TowerDescription = TowerInfo.TowerDescription
        };

        // A null or empty array keeps the previous target types, and an empty sound name keeps the
        // previous sound.
        if (towerUpgrade.TargetTypes != null && towerUpgrade.TargetTypes.Length != 0)
        {
            newTowerInfo.TargetTypes = towerUpgrade.TargetTypes;
        }
        if (towerUpgrade.FireSoundName != "")
        {
            newTowerInfo.FireSoundName = towerUpgrade.FireSoundName;
        }

        towerInfo = newTowerInfo;

        // The buff change is forwarded only when the tower has an AdjacentTilesBuff and the
        // upgrade names a stat.
        if (GetComponent<AdjacentTilesBuff>() != null && towerUpgrade.StatToBuff != AdjacentTilesBuff.StatToBuff.None)
        {
            GetComponent<AdjacentTilesBuff>().ChangeAdjacentBuff(towerUpgrade.StatToBuff, towerUpgrade.BuffAmount);
        }

        ammoStats.UpgradeAmmo(towerUpgrade.AmmoUpgrade);
        range += towerUpgrade.RangeIncrease;
        fireRate += towerUpgrade.FireRateIncrease;
        meleeDamage += towerUpgrade.MeleeDamageIncrease;
        // Upgrade costs accumulate in towerCost, while sellValue stays at its enable-time value.
        towerCost += towerUpgrade.UpgradeCost;
    }

}
