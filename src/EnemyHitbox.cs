using UnityEngine;

/// <summary>
/// Sits on the enemy's collider on the "Enemy" layer; towers and ammo reach the enemy through it.
/// </summary>
public class EnemyHitbox : MonoBehaviour
{
    public Enemy Enemy { get; private set; }

    private void Awake()
    {
        Enemy = GetComponentInParent<Enemy>();
    }
}
