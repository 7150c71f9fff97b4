/*
 * Serializable inspector data for one level: its main and side numbers, name, building prefabs,
 * difficulty, preview sprites and a save record hidden from the inspector.
 */
using UnityEngine;

[System.Serializable]
public class Level
{
    [Header("Key")]
    public int mainLevelNumber;
    public int sideLevelNumber;


    [Header("General")]
    public string levelName;
    public GameObject levelBuilding;
    public Difficulties difficulty;

    [Header("UI Settings")]
    public Sprite LevelPreviewImage;
    public Sprite[] enemyPreviewImages;

    [Header("Optional Settings")]
    public GameObject[] extraBuildings;

    [HideInInspector]
    public LevelSaveItem levelSaveItem;

    public enum Difficulties
    {
        Easy,
        Medium,
        Hard,
        Extreme
    }
}
