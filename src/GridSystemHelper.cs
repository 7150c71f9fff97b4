/*
 * Generates the data and looks of a tile grid from Perlin noise. The three Set...Info calls supply
 * the references the other methods read, and AbleToGenerate checks them. CreateTypelessTilesList
 * or UpdateGeneratedTiles computes each tile's height, blending inner and outer noise across the
 * transition band, and records the lowest and highest tile-type noise. SetTileTypeOfTiles needs
 * those bounds, so it must run after one of them. Tile i in the database is taken to be child i of
 * the grid parent, which IsGridSystemDBFixed checks by count.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class GridSystemHelper
{
    private Transform gridParentTransform;

    private GridSystemDB gridSystemDB;
    private OuterGridSettings outerGrid;
    private InnerGridSettings innerGrid;

    private TransitionSettings transition;
    private PerlinNoiseSettingsV2 perlinNoise;

    private GameObject tileParentPrefab;
    private TileTypeCollection tileTypes;
    private List<TileTypeSettings> tileTypeSettings;

    private float lowestHeight;
    private float highestHeight;

    public void SetGridInfo(Transform gridParentTransform, GridSystemDB gridSystemDB, OuterGridSettings outerGrid, InnerGridSettings innerGrid)
    {
        this.gridParentTransform = gridParentTransform;
        this.gridSystemDB = gridSystemDB;
        this.outerGrid = outerGrid;
        this.innerGrid = innerGrid;
    }

    public void SetPerlinNoiseInfo(TransitionSettings transition, PerlinNoiseSettingsV2 perlinNoise)
    {
        this.transition = transition;
        this.perlinNoise = perlinNoise;
    }

    public void SetTileInfo(GameObject tileParentPrefab, TileTypeCollection tileTypes, List<TileTypeSettings> tileTypeSettings)
    {
        this.tileParentPrefab = tileParentPrefab;
        this.tileTypes = tileTypes;
        this.tileTypeSettings = tileTypeSettings;
    }

    public bool AbleToGenerate()
    {
        // A count mismatch is the only failure that logs; the others just return false.
        if (!IsGridSystemDBFixed())
        {
            Debug.LogError("-_- Fix GridSystemDB -_-");
            return false;
        }

        // The outer grid needs at least two tiles per side, the inner grid at least one.
        bool outerGridIsInvalid = outerGrid.GridXLength <= 1 || outerGrid.GridZLength <= 1;
        bool innerGridIsInvalid = innerGrid.GridXLength <= 0 || innerGrid.GridZLength <= 0;

        if (gridParentTransform == null || gridSystemDB == null || tileParentPrefab == null || outerGridIsInvalid || innerGridIsInvalid || transition.Length <= 0)
            return false;
        else
            return true;
    }

    public bool IsGridSystemDBFixed()
    {
        // The database counts as matching when there is nothing to compare, when the list is empty
        // and there are no children, or when the counts are equal.
        if (gridParentTransform == null || gridSystemDB == null)
            return true;

        if (gridSystemDB.Tiles == null || gridSystemDB.Tiles.Count == 0)
        {
            if (gridParentTransform.childCount == 0) return true;
        }

        if (gridSystemDB.Tiles != null && gridSystemDB.Tiles.Count == gridParentTransform.childCount)
            return true;

        return false;
    }

    public void CreateTypelessTilesList()
    {
        List<GridTileInfo> list = new List<GridTileInfo>();

        // Row-major order puts tile (x, z) at index x + z * GridXLength, the index the other loops
        // use for both the list and the grid parent's children; it also visits (0,0) first, which
        // resets the height bounds.
        for (int z = 0; z < outerGrid.GridZLength; z++)
        {
            for (int x = 0; x < outerGrid.GridXLength; x++)
            {
                bool isInside = innerGrid.IsInside(x, z);
                float height = GetHeightValue(x, z, isInside);

                list.Add(new GridTileInfo().SetValues(x, z, height, isInside));
                SetLowestHighestHeight(x, z, isInside);
            }
        }
        gridSystemDB.SetTileList(list);
    }

    public void UpdateGeneratedTiles()
    {
        for (int i = 0; i < gridSystemDB.Tiles.Count; i++)
        {
            GridTileInfo info = gridSystemDB.Tiles[i];

            bool isInside = innerGrid.IsInside(info.GridPosX, info.GridPosZ);
            float height = GetHeightValue(info.GridPosX, info.GridPosZ, isInside);

            info.UpdateValues(height, isInside);

            // Child 0 of each tile is scaled, and its local z holds the height.
            Transform t = gridParentTransform.GetChild(i).GetChild(0);
            t.localScale = new Vector3(t.localScale.x, t.localScale.y, height);

            SetLowestHighestHeight(info.GridPosX, info.GridPosZ, isInside);
        }
    }

    public float GetHeightValue(int xPos, int zPos, bool insideInnerGrid)
    {
        float t = transition.GetTransitionPercentage(xPos, zPos);

        float height = perlinNoise.TileHeight.GetPerlinNoiseValue(xPos, zPos, insideInnerGrid);

        // Both samples share coordinates, so only the range differs; e.g. inner 1.2, outer 3.0 and
        // t 0.4 give 1.2 + 1.8 × 0.4 = 1.92. Outside tiles with t 1 keep the outer value sampled
        // above.
        if (!insideInnerGrid && t != 1)
        {
            float outer = perlinNoise.TileHeight.GetPerlinNoiseValue(xPos, zPos, false);
            float inner = perlinNoise.TileHeight.GetPerlinNoiseValue(xPos, zPos, true);

            height = inner + (outer - inner) * t;
        }

        return height;
    }

    public void SetLowestHighestHeight(int xPos, int zPos, bool insideInnerGrid)
    {
        // The bounds track the tile-type noise, not the height noise, because the thresholds in
        // GetTileTypeSettings compare against that noise.
        float height = perlinNoise.TileType.GetPerlinNoiseValue(xPos, zPos, insideInnerGrid);

        // Tile (0,0) is visited first, so it restarts the bounds on each pass.
        if (xPos == 0 && zPos == 0)
        {
            lowestHeight = height;
            highestHeight = height;
            return;
        }

        lowestHeight = height >= lowestHeight ? lowestHeight : height;
        highestHeight = height <= highestHeight ? highestHeight : height;
    }

    public void SetTileTypeOfTiles()
    {
        for (int i = 0; i < gridSystemDB.Tiles.Count; i++)
        {
            Transform p = gridParentTransform.GetChild(i);
            TileSetup tileSetup = p.GetComponent<TileSetup>();
            tileSetup.TileTypes = tileTypes;

            var settings = GetTileTypeSettings(gridSystemDB.Tiles[i], tileSetup);
            // A tile that no settings entry matches keeps its current type.
            if (settings == null)
                continue;
            tileSetup.SetTileType(settings.Name);
            tileSetup.UpdateTile();

            Transform t = p.GetChild(0);
            // This scales the current z, so repeated calls compound: z 2, percentage 0.5 and
            // offset 0.1 give 1.1.
            t.localScale = new Vector3(t.localScale.x, t.localScale.y, t.localScale.z * settings.HeightPercentage + settings.HeightOffset);

            if (!settings.KeepPosition)
            {
                // The parent is raised to the mesh's world-space bounds height, read after the
                // rescale above.
                float height = t.GetComponent<MeshRenderer>().bounds.size.y;
                p.localPosition = new Vector3(p.localPosition.x, height, p.localPosition.z);
            }
        }
    }

    /// <summary>
    /// Does one step of SetTileTypeOfTiles, but takes the settings entry by index instead of
    /// matching it.
    /// </summary>
    public void SetTileTypeOfTile(int tileIndex, int settingsIndex)
    {
        Transform p = gridParentTransform.GetChild(tileIndex);
        TileSetup tileSetup = p.GetComponent<TileSetup>();
        tileSetup.TileTypes = tileTypes;

        var settings = tileTypeSettings[settingsIndex];
        tileSetup.SetTileType(settings.Name);
        tileSetup.UpdateTile();

        Transform t = p.GetChild(0);
        t.localScale = new Vector3(t.localScale.x, t.localScale.y, t.localScale.z * settings.HeightPercentage + settings.HeightOffset);

        if (!settings.KeepPosition)
        {
            float height = t.GetComponent<MeshRenderer>().bounds.size.y;
            p.localPosition = new Vector3(p.localPosition.x, height, p.localPosition.z);
        }
    }

    private TileTypeSettings GetTileTypeSettings(GridTileInfo tileInfo, TileSetup tileSetup)
    {
        TileTypeSettings result = null;

        // A KeepTileType entry with the tile's current type name wins outright; the loop has no
        // break, so the last such entry is used.
        foreach (var tType in tileTypeSettings)
        {
            if (tileSetup.SelectedTileTypeName == tType.Name && tType.KeepTileType)
            {
                result = tType;
            }
        }

        if (result != null)
            return result;

        var height = perlinNoise.TileType.GetPerlinNoiseValue(tileInfo.GridPosX, tileInfo.GridPosZ, tileInfo.InnerGrid);

        // Otherwise the first non-keep entry enabled for the tile's region whose threshold admits
        // the tile's type noise is chosen, so list order matters; with no match the result is
        // null.
        foreach (var tType in tileTypeSettings)
        {
            if (result == null && !tType.KeepTileType)
            {
                bool isTypeEnabledForTile = (tileInfo.OuterGrid && tType.OuterGrid) || (tileInfo.InnerGrid && tType.InnerGrid);

                if (isTypeEnabledForTile)
                {
                    result = tType.IsHeightBelowMaxHeight(height, lowestHeight, highestHeight) ? tType : result;
                }
            }
        }

        return result;
    }
}
