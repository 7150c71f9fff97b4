/*
 * Sends this pooled marker back to the pool once a collider on a layer in the unit mask stays
 * inside its trigger.
 */
using UnityEngine;

public class MoveLoopIndicator : MonoBehaviour
{
    [SerializeField] string moveLoopIndicationKey;
    [SerializeField] private LayerMask unitLayer;
    private void OnTriggerStay(Collider other)
    {
        if ((unitLayer.value & (1 << other.transform.gameObject.layer)) > 0)
        {
            ObjectPooler.Instance.ReturnPoolObject(moveLoopIndicationKey, gameObject);
        }
    }
}
