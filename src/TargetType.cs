using UnityEngine;

/// <summary>
/// Base strategy; subclasses are looked up by TargetTypeName in UtilityManager.
/// </summary>
public class TargetType
{
    
    public enum TargetTypeName
    {
        Close,
        First,
        Last,
        Strong,
        Weak
    }

    // search will search for an enemy
    //it will either return the value of the found enemy
    //or return null and search again in the update method
    public virtual Transform Search(Transform tower, float range)
    {
        return null;
    }

}
