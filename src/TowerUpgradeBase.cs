/*
 * A ScriptableObject asset, created from the Defenses/Tower menu, that holds one upgrade's data:
 * UI texts and images, a fire sound name, target types, range, fire rate and melee damage
 * increases, a cost, an adjacent tile buff and an ammo upgrade. Its properties only have getters,
 * so other code reads these values but cannot set them.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Upgrade", menuName = "Defenses/Tower/Create a new Upgrade")]
public class TowerUpgradeBase : ScriptableObject
{
    [SerializeField] string upgradeName = "";
    [TextArea(4, 4)]
    [SerializeField] string upgradeDescription = "";

    [Header("sound")]
    [SerializeField] string fireSoundName = "";

    [Header("||Tower||")]
    [Header("visuals")]
    [SerializeField] TargetType.TargetTypeName[] targetTypes;

    [SerializeField] Sprite upgradeImage;
    [SerializeField] Sprite upgradeTowerImage;

    //stats for the tower
    [Header("stats")]
    [SerializeField] float rangeIncrease;
    [SerializeField] float fireRateIncrease;

    //melee tower
    [SerializeField] int meleeDamageIncrease;

    [Space(10)]

    //cost of the upgrade
    [SerializeField] int upgradeCost;

    [Header("adjacent buff")]
    [SerializeField] AdjacentTilesBuff.StatToBuff statToBuff;
    /// <summary>
    /// AdjacentTilesBuff adds each amount it gets to a running total, e.g. two upgrades of 0.5 make
    /// 1.
    /// </summary>
    [SerializeField] float buffAmount;

    [Space(15)]
    //Change of every attack projectile
    [SerializeField] AmmoUpgrade ammoUpgrade;

    public string FireSoundName { get => fireSoundName; }

    public TargetType.TargetTypeName[] TargetTypes { get => targetTypes; }
    public string UpgradeName { get => upgradeName; }
    public string UpgradeDescription { get => upgradeDescription; }
    public Sprite UpgradeImage { get => upgradeImage; }
    public Sprite UpgradeTowerImage { get => upgradeTowerImage; }
    public float RangeIncrease { get => rangeIncrease; }
    public float FireRateIncrease { get => fireRateIncrease; }
    public AmmoUpgrade AmmoUpgrade { get => ammoUpgrade; }
    public int UpgradeCost { get => upgradeCost; }
    public AdjacentTilesBuff.StatToBuff StatToBuff { get => statToBuff; }
    public float BuffAmount { get => buffAmount; }
    public int MeleeDamageIncrease { get => meleeDamageIncrease; }
}
