/*
 * Asset, created from the Units menu, holding a unit type's pool key and base movement speed,
 * damage, fire rate and range; UnitStats copies these on Awake.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Unit", menuName = "Units/Create a new unit")]
public class UnitBase : ScriptableObject
{
    [SerializeField] private string prefabKey;
    [SerializeField] private float movementSpeed;
    [SerializeField] private int baseDamage;
    [SerializeField] private float firerate;
    [SerializeField] private float range;


    public string PrefabKey => prefabKey;
    public float MovementSpeed => movementSpeed;
    public int BaseDamage => baseDamage;
    public float Firerate => firerate;
    public float Range => range;
}
