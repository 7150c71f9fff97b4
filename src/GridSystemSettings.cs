using UnityEngine;

/// <summary>
/// Min(1) allows 1, but AbleToGenerate rejects outer lengths below 2.
/// </summary>
[System.Serializable]
public class OuterGridSettings
{
    [Header("Recommended: 6.400 (example: 80 * 80) or less")]
    [Min(1)] public int GridXLength = 50;
    [Min(1)] public int GridZLength = 50;
}

[System.Serializable]
public class PerlinNoiseSettingsV2
{
    public PerlinNoiseSettings TileHeight;
    public PerlinNoiseSettings TileType;
}
