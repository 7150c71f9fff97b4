/*
 * Per-type rules GridSystemHelper uses to match, rescale and place tiles by name, grid region and
 * noise threshold.
 */
using UnityEngine;

[System.Serializable]
public class TileTypeSettings
{
    public string Name;
    public bool KeepPosition;
    public bool KeepTileType;
    public float HeightOffset;

    public bool OuterGrid = true;
    public bool InnerGrid = true;

    [Range(0, 2)]
    public float HeightPercentage = 1;

    [Range(0, 1)]
    public float HeightThreshold = 1;

    public TileTypeSettings(string name)
    {
        Name = name;
    }

    public bool IsHeightBelowMaxHeight(float currentHeight, float minGridHeight, float maxGridHeight)
    {
        // Threshold 0 maps to the grid's lowest type noise and 1 to its highest; bounds 1 and 4
        // with 0.5 give 2.5.
        float height = minGridHeight + (maxGridHeight - minGridHeight) * HeightThreshold;
        return currentHeight <= height;
    }
}
