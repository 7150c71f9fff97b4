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

/// <summary>
/// Inner grid centred in the outer grid; CalculateBorders must run before IsInside.
/// </summary>
[System.Serializable]
public class InnerGridSettings
{
    [Min(1)] public int GridXLength = 20;
    [Min(1)] public int GridZLength = 20;

    public int MinX { get; private set; }
    public int MinZ { get; private set; }
    public int MaxX => MinX + GridXLength - 1;
    public int MaxZ => MinZ + GridZLength - 1;

    public void CalculateBorders(OuterGridSettings outerGrid)
    {
        MinX = (outerGrid.GridXLength - GridXLength) / 2;
        MinZ = (outerGrid.GridZLength - GridZLength) / 2;
    }

    public bool IsInside(int x, int z)
    {
        return x >= MinX && x <= MaxX && z >= MinZ && z <= MaxZ;
    }
}

/// <summary>
/// Band around the inner grid over which the heights blend from the inner noise to the outer.
/// </summary>
[System.Serializable]
public class TransitionSettings
{
    [Min(1)] public int Length = 5;

    [SerializeField, HideInInspector] private int innerMinX;
    [SerializeField, HideInInspector] private int innerMaxX;
    [SerializeField, HideInInspector] private int innerMinZ;
    [SerializeField, HideInInspector] private int innerMaxZ;

    public void CalculateBorders(InnerGridSettings innerGrid)
    {
        innerMinX = innerGrid.MinX;
        innerMaxX = innerGrid.MaxX;
        innerMinZ = innerGrid.MinZ;
        innerMaxZ = innerGrid.MaxZ;
    }

    /// <summary>
    /// 0 on the inner grid, rising with the tiles between it and the tile to 1 at Length tiles.
    /// </summary>
    public float GetTransitionPercentage(int x, int z)
    {
        int distanceX = Mathf.Max(Mathf.Max(innerMinX - x, x - innerMaxX), 0);
        int distanceZ = Mathf.Max(Mathf.Max(innerMinZ - z, z - innerMaxZ), 0);
        return Mathf.Clamp01((float)Mathf.Max(distanceX, distanceZ) / Length);
    }
}

/// <summary>
/// Perlin noise sampled at the tile and mapped into the range of inner or outer tiles.
/// </summary>
[System.Serializable]
public class PerlinNoiseSettings
{
    [SerializeField] private float scale = 0.1f;
    [SerializeField] private Vector2 offset;
    [SerializeField] private Vector2 innerGridRange = new Vector2(1f, 1.5f); // Min and max value for inner tiles.
    [SerializeField] private Vector2 outerGridRange = new Vector2(1f, 4f); // Min and max value for outer tiles.

    public float GetPerlinNoiseValue(int x, int z, bool innerGrid)
    {
        float noise = Mathf.PerlinNoise(x * scale + offset.x, z * scale + offset.y);
        Vector2 range = innerGrid ? innerGridRange : outerGridRange;
        return Mathf.Lerp(range.x, range.y, noise);
    }
}
