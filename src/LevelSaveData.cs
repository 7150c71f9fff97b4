using UnityEngine;

//All settings that need to be saved and loaded to JSON

[System.Serializable]
public class LevelSaveData
{
    /// <summary>
    /// Main levels use this as a zero-based index for the active level and compare it with
    /// one-based level numbers to find the first locked level.
    /// </summary>
    public int lastUnlockedLevel;
    public LevelSaveItem[] levelSaveItems;
    public LevelSaveItem[] sidelevelSaveItems;
}

[System.Serializable]
public class LevelSaveItem
{
    [Header("Save/ Load Settings")]
    public int sidelevelConnectedToLevel;
    public bool isUnlocked;
    public int achievedScore;
}
