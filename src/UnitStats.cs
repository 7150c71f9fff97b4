/*
 * Copies a UnitBase asset's values into per-instance fields on Awake and exposes them read-only;
 * UnitMovement reads MovementSpeed each frame and BuffUnit reads Range.
 */
using UnityEngine;

public class UnitStats : MonoBehaviour
{
    [SerializeField] private UnitBase unit;

    private string prefabKey;
    private float movementSpeed;
    private int damage;
    private float firerate;
    private float range;
    public void Awake()
    {
        prefabKey = unit.PrefabKey;
        movementSpeed = unit.MovementSpeed;
        damage = unit.BaseDamage;
        firerate = unit.Firerate;
        range = unit.Range;
    }

    public string PrefabKey => prefabKey;
    public float MovementSpeed => movementSpeed;
    public int Damage => damage;
    public float Firerate => firerate;
    public float Range => range;
}
