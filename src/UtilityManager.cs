using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Class holds util objects, which can be used everywhere, without creating new objects
/// </summary>
public class UtilityManager : MonoBehaviour
{
    public static UtilityManager Instance;
    
    /// <summary>
    /// Dictionary holds all TargetType instances, which can be used in towers to decide which target they should shoot at.
    /// </summary>
    private Dictionary<TargetType.TargetTypeName, TargetType> targetTypes = new Dictionary<TargetType.TargetTypeName, TargetType>();
    public Dictionary<TargetType.TargetTypeName, TargetType> TargetTypes {
        get { return targetTypes; }
    }
    private void Awake() 
    {
        // Only the first instance fills the dictionary; a second copy is destroyed, so each target
        // type is created once and shared by all towers.
        if(Instance == null)
        {
            Instance = this;
            InitDictionary();
        }
        else 
        {
            // Here we destroy a duplicate instance.
            Destroy(this.gameObject);
        }
    }

    /// <summary>
    /// Method gets called by Awake. Adds all TargetTypes to the dictionary.
    /// </summary>
    private void InitDictionary()
    {
        // Dictionary.Add throws on a duplicate key, so each TargetTypeName may appear here only
        // once.
        targetTypes.Add(TargetType.TargetTypeName.Close ,  new Close());
        targetTypes.Add(TargetType.TargetTypeName.First ,  new First());
        targetTypes.Add(TargetType.TargetTypeName.Last , new Last());
        targetTypes.Add(TargetType.TargetTypeName.Strong , new Strong());
        targetTypes.Add(TargetType.TargetTypeName.Weak ,  new Weak());
    }
}
