using UnityEngine;

[System.Serializable]
public class GridTileInfo
{
    /// <summary>
    /// Returns this so a new instance can be created and filled in one expression.
    /// </summary>
    public GridTileInfo SetValues(int gridPosX, int gridPosZ, float height, bool innerGrid)
    {
        this.gridPosX = gridPosX;
        this.gridPosZ = gridPosZ;
        this.height = height;
        this.innerGrid = innerGrid;
        return this;
    }

    /// <summary>
    /// Grid position stays fixed. Only height and the inner-grid flag can change after creation.
    /// </summary>
    public void UpdateValues(float height, bool innerGrid)
    {
        this.height = height;
        this.innerGrid = innerGrid;
    }

    [SerializeField] private int gridPosX; // X position where tile is for outer grid referenced by zero (is also saved in instantiated gameobject in name AND parent position of tile!).
    [SerializeField] private int gridPosZ; // Z position where tile is for outer grid referenced by zero (is also saved in instantiated gameobject in name AND parent position of tile!).
    [SerializeField] private float height; // Height of tile.
    [SerializeField] private bool innerGrid; // If the tile is on inner grid.

    #region Getters & Setters
    /// <summary>
    /// Returns x position referenced by zero.
    /// </summary>
    public int GridPosX => gridPosX;

    /// <summary>
    /// Returns z position referenced by zero.
    /// </summary>
    public int GridPosZ => gridPosZ;

    /// <summary>
    /// Returns height of block.
    /// </summary>
    public float Height => height;

    /// <summary>
    /// Returns true if the tile is not on the inner grid.
    /// </summary>
    public bool OuterGrid => !innerGrid;

    /// <summary>
    /// Returns true if the tile is on the inner grid.
    /// </summary>
    public bool InnerGrid => innerGrid;
    #endregion
}
