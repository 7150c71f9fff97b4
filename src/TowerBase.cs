/*
 * ScriptableObject asset, created from the Defenses/Tower menu, that defines a tower type's info,
 * range, fire rate, melee damage, cost, sell value and ammo; every value is set in the inspector
 * and read through read-only properties.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Tower", menuName = "Defenses/Tower/Create a new Tower")]
public class TowerBase : ScriptableObject
{
    [SerializeField]
    private TowerInfo towerInfo;
    [Header("stats")]
    [SerializeField]
    private float range;
    [SerializeField]
    private float fireRate;
    [SerializeField]
    private int meleeDamage;
    [Space(10)]
    [SerializeField]
    private int towerCost;
    [SerializeField]
    private int sellValue;

    [Space(15)]
    [SerializeField]
    private AmmoBase ammo;

    public TowerInfo TowerInfo => towerInfo;
    public float Range => range;
    public float FireRate => fireRate;
    public AmmoBase Ammo => ammo;
    public int TowerCost => towerCost;
    public int SellValue => sellValue;
    public int MeleeDamage => meleeDamage;
}     
