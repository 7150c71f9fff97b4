/*
 * Stores generated grid tiles together with the X and Z lengths they were made for.
 * CompareGridLengths tells whether the stored data matches a grid of the given size, and ClearInfo
 * resets the tiles to an empty list and both lengths to 0.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Asset holding the generated tiles and the grid lengths they were generated for.
/// </summary>
[CreateAssetMenu(fileName = "GridSystemDB", menuName = "Grid system/DB")]
public class GridSystemDB : ScriptableObject
{
    [SerializeField] private List<GridTileInfo> tiles = new List<GridTileInfo>();
    [SerializeField] private int gridXLength;
    [SerializeField] private int gridZLength;

    public List<GridTileInfo> Tiles => tiles;

    public void SetTileList(List<GridTileInfo> tiles)
    {
        // The caller's list object itself is kept, so later changes the caller makes to that list
        // also change Tiles.
        this.tiles = tiles;
    }

    public void SetGridLengths(int gridXLength, int gridZLength)
    {
        this.gridXLength = gridXLength;
        this.gridZLength = gridZLength;
    }

    public bool CompareGridLengths(int gridXLength, int gridZLength)
    {
        return this.gridXLength == gridXLength && this.gridZLength == gridZLength;
    }

    public void ClearInfo()
    {
        tiles = new List<GridTileInfo>();
        gridXLength = 0;
        gridZLength = 0;
    }
}
