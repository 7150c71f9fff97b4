using System;
using UnityEngine;

/// <summary>
/// Kept across scenes; holds the campaign progress and records completed levels.
/// </summary>
public class LevelDataManager : MonoBehaviour
{
    private LevelSaveData levelSaveData;

    public static LevelDataManager Instance { get; private set; }

    // Loaded on first use, so it does not matter whether SaveLoadManager wakes up first.
    public LevelSaveData LevelSaveData
    {
        get => levelSaveData ??= SaveLoadManager.Instance.Load();
        set => levelSaveData = value;
    }

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else
        {
            Destroy(gameObject);
            return;
        }

        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// Keeps the best score of the current main level. Completing the last unlocked level unlocks
    /// the next one and the side levels connected to the completed one. Returns true when a level
    /// was unlocked.
    /// </summary>
    public bool LevelComplete(int score)
    {
        int levelNumber = LevelManager.Instance.CurrentLevel;
        LevelSaveItem[] levels = LevelSaveData.levelSaveItems;
        LevelSaveItem level = levels[levelNumber - 1];
        level.achievedScore = Mathf.Max(level.achievedScore, score);

        bool unlocked = LevelSaveData.lastUnlockedLevel == levelNumber - 1 && levelNumber < levels.Length;
        if (unlocked)
        {
            LevelSaveData.lastUnlockedLevel = levelNumber;
            levels[levelNumber].isUnlocked = true;

            foreach (LevelSaveItem sideLevel in LevelSaveData.sidelevelSaveItems)
            {
                if (sideLevel.sidelevelConnectedToLevel == levelNumber)
                {
                    sideLevel.isUnlocked = true;
                }
            }
        }

        SaveLoadManager.Instance.Save(LevelSaveData);
        return unlocked;
    }

    /// <summary>
    /// Keeps the best score of the current side level and unlocks the next side level of the same
    /// main level. A side level's index in LevelManager.SideLevels is its save item index.
    /// </summary>
    public void SideLevelComplete(int score)
    {
        LevelSaveItem sideLevel = LevelSaveData.sidelevelSaveItems[GetSideLevelIndex(LevelManager.Instance.CurrentSidelevel)];
        sideLevel.achievedScore = Mathf.Max(sideLevel.achievedScore, score);

        int nextIndex = GetSideLevelIndex(LevelManager.Instance.CurrentSidelevel + 1);
        if (nextIndex != -1)
        {
            LevelSaveData.sidelevelSaveItems[nextIndex].isUnlocked = true;
        }

        SaveLoadManager.Instance.Save(LevelSaveData);
    }

    private int GetSideLevelIndex(int sideLevelNumber)
    {
        return Array.FindIndex(LevelManager.Instance.SideLevels,
            level => level.mainLevelNumber == LevelManager.Instance.CurrentLevel && level.sideLevelNumber == sideLevelNumber);
    }
}
