/*
 * Forwards an attack call to the MeleeTower on this object or a parent.
 */
using UnityEngine;

public class MeleeAttack : MonoBehaviour
{
    public void Attack()
    {
        GetComponentInParent<MeleeTower>().DamageTarget();        
    }
}
