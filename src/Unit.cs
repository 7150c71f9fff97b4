/*
 * Base unit component that caches its UnitStats in Awake; FireAt does nothing unless overridden.
 */
using UnityEngine;

public class Unit : MonoBehaviour
{
    private UnitStats unitStats;

    public UnitStats UnitStats => unitStats;


    public virtual void Awake()
    {
        unitStats = GetComponent<UnitStats>();
    }

    public virtual void FireAt(Transform target)
    {
        
    }

}
