using System.Collections.Generic;
using Unity.AI.Navigation;
using UnityEngine;

/// <summary>
/// Lets Awake and Start run in the editor, so the helper gets its settings without entering play
/// mode.
/// </summary>
[ExecuteInEditMode]
public class GridSystem : MonoBehaviour
{
    [HideInInspector]
    public GridSystemHelper GridSystemHelper; // Class to help with the grid system.

    [HideInInspector]
    [SerializeField]
    private GridSystemBezierCurve bezierCurve; // Class to help with the grid systems bezier curves.

    [Header("Parent where the grid will be generated")]
    [SerializeField]
    private Transform gridParentTransform; // Parent that holds all generated grid tiles.
    
    [Header("Storage of current generation (each generator its own)")]
    [SerializeField]
    private GridSystemDB gridSystemDB; // DB to hold all generated grid tiles.
    
    [Header("Grid tile settings")]
    [SerializeField]
    private GameObject tileParentPrefab; // Prefab with mesh for tile.
    public TileTypeCollection TileTypes; // All Tiletypes that exist.
    public List<TileTypeSettings> TileTypeSettings; // All Tiletypesettings that exist.
    
    [Space(5)]
    public OuterGridSettings OuterGridSettings; // Information for the outer grid.
    
    [Space(5)]
    [SerializeField] 
    private TransitionSettings transitionSettings; // Information for the transition grid.
    
    [Space(5)]
    public InnerGridSettings InnerGridSettings; // Information for the inner grid.
    
    [Space(5)]
    [SerializeField] 
    private PerlinNoiseSettingsV2 perlinNoiseSettings; // Information for the height perlin noise settings.

    [HideInInspector] public FloraTypeCollection FloraTypes; // All FloraTypes that exist.
    
    [HideInInspector] [Range(1, 6)] public int FloraMinAmountPerTile = 1;
    [HideInInspector] [Range(1, 6)] public int FloraMaxAmountPerTile = 6;
    
    [HideInInspector] [Range(0, 1)] public float FloraRndGenChance;
    [HideInInspector] [Range(0, 360)] public float FloraMaxRndRotation;

    [HideInInspector] public string RoadTileTypeName;

    public int RoadTileTypeIndex
    {
        // Returns -1 when no tile type has this name.
        get { return TileTypes.Types.FindIndex(type => type.Name == RoadTileTypeName); }
    }

    [HideInInspector] public BezierCurve[] Curves;
    [HideInInspector] public int CurvesCount;
    [SerializeField] private float tileXSpaceCorrection = 1.5f;
    [SerializeField] private float tileZSpaceCorrection = 1.3f;
    [SerializeField] private float tileXOddOffset = 0.5f;
    
    [HideInInspector] public bool GridGenFolded = true;
    [HideInInspector] public bool FloraGenFolded = true;
    [HideInInspector] public bool RoadGenFolded = true;
    [HideInInspector] public float GizmoHeight = 1f;
    [HideInInspector] public bool ShowAnchorPoints = true;
    [HideInInspector] public bool ShowControlPoints = true;
    [HideInInspector] public bool ShowCurves = true;
    [HideInInspector] public bool ShowRoadPreview = true;
    
    
    private void Awake()
    {
        //Call this method to always fix borders for both grids if user wants inner grid to be generated.
        InnerGridSettings.CalculateBorders(OuterGridSettings);
    }

    #region Scene Gizmos
    private void Start()
    {
        // What methods to call when unity starts.
        SetupGridSystemExtension();
    }

    private void OnDrawGizmos()
    {
        // Skips all curve recalculation when every gizmo toggle is off.
        if (!ShowCurves && !ShowRoadPreview && !ShowControlPoints && !ShowAnchorPoints)
        {
            return;
        }
        
        // Pushes the current inspector curves and spacing before GizmoCurves is read, because that
        // getter rebuilds from them when they differ.
        SetupGridSystemBezierCurve();
        
        // Since we are setting the curves inside bezier curve we need to check if it exists.
        if (bezierCurve.GizmoCurves == null || bezierCurve.GizmoCurves.Count == 0)
        {
            // Does not exist so need to exit out.
            return;
        }
        
        // It exists and we are able to continue with the gizmo bezier curve process.
        float transformPosX = gridParentTransform.position.x;
        float transformPosZ = gridParentTransform.position.z;
        for (int i = 0; i < bezierCurve.GizmoCurves.Count; i++)
        {
            BezierCurve curve = bezierCurve.GizmoCurves[i];

            if (ShowCurves)
            {
                // Current bezier curve point pos.
                Gizmos.color = Color.black;
                foreach (Vector3 worldPos in curve.CurrentCurvePointPos)
                {
                    // Curve data is in grid-parent space. Only the parent's x and z position is
                    // added, and y is pinned to GizmoHeight.
                    Gizmos.DrawSphere(new Vector3(worldPos.x + transformPosX, GizmoHeight, worldPos.z + transformPosZ), .1f);
                }
            }
            
            if (ShowRoadPreview)
            {
                // Connected bezier curve point coord.
                Gizmos.color = Color.cyan;
                foreach (Vector3 gridPos in curve.CurrentCurvePointCoords)
                {
                    Gizmos.DrawSphere(new Vector3(gridPos.x + transformPosX, GizmoHeight, gridPos.z + transformPosZ), .2f);
                }
            }
            
            if (ShowControlPoints && ShowAnchorPoints)
            {
                // Control and anchor point need to connect.
                Gizmos.color = Color.gray;
                for (int j = 0; j < curve.AnchorPointPos.Count; j++)
                {
                    Vector3 anchorPoint = curve.AnchorPointPos[j];
                    Vector3 anchorPos = new Vector3(anchorPoint.x + transformPosX, GizmoHeight, anchorPoint.z + transformPosZ);
                    if (j != 0)
                    {
                        // Control points are stored in point order: one after the first anchor,
                        // two around each middle anchor, and one before the last. Anchor j's
                        // previous control is therefore at 2j-1 and its next at 2j. Example: 3
                        // anchors give 4 controls, and anchor 1 uses controls 1 and 2.
                        Vector3 prevControlPoint = curve.ControlPointUsedForBezierCurve[(j + j - 1)];
                        Vector3 prevControlPos = new Vector3(prevControlPoint.x + transformPosX, GizmoHeight, prevControlPoint.z + transformPosZ);
                        Gizmos.DrawLine(anchorPos, prevControlPos);
                    }
                    
                    // The last of n anchors has no next control, since 2(n-1) equals the control
                    // count.
                    if (j + j != curve.ControlPointUsedForBezierCurve.Count)
                    {
                        Vector3 nextControlPoint = curve.ControlPointUsedForBezierCurve[j + j];
                        Vector3 nextControlPos = new Vector3(nextControlPoint.x + transformPosX, GizmoHeight, nextControlPoint.z + transformPosZ);
                        Gizmos.DrawLine(anchorPos, nextControlPos);
                    }
                }
            }
            
            if (ShowControlPoints)
            {
                // Control points that is used to bend the lines.
                Gizmos.color = Color.yellow;
                foreach (Vector3 worldPos in curve.ControlPointUsedForBezierCurve)
                {
                    Gizmos.DrawSphere(new Vector3(worldPos.x + transformPosX, GizmoHeight, worldPos.z + transformPosZ), .3f);
                }
            }
            
            if (ShowAnchorPoints)
            {
                // Anchor points that the user sets in inspector.
                Gizmos.color = Color.red;
                foreach (Vector3 worldPos in curve.AnchorPointPos)
                {
                    Gizmos.DrawSphere(new Vector3(worldPos.x + transformPosX, GizmoHeight, worldPos.z + transformPosZ), .5f);
                }
            }
        }
    }
    #endregion
    
    #region Setup & Fix
    private void SetupGridSystemExtension()
    {
        // Sends information to the grid helper for the grid generation if user wants grid generated.
        GridSystemHelper.SetGridInfo(gridParentTransform, gridSystemDB, OuterGridSettings, InnerGridSettings);
        GridSystemHelper.SetPerlinNoiseInfo(transitionSettings, perlinNoiseSettings);
        GridSystemHelper.SetTileInfo(tileParentPrefab, TileTypes, TileTypeSettings);
        SetupGridSystemBezierCurve();
    }

    private void SetupGridSystemBezierCurve()
    {
        bezierCurve.SetTileInfo(tileXSpaceCorrection, tileZSpaceCorrection, tileXOddOffset);
        bezierCurve.SetBezierInfo(Curves);
        bezierCurve.SetInfo(OuterGridSettings);
    }
    
    private void SetupBorders()
    {
        //Call this method to always fix borders for both grids if user wants inner grid to be generated.
        InnerGridSettings.CalculateBorders(OuterGridSettings);
        transitionSettings.CalculateBorders(InnerGridSettings);
    }

    public void FixGridSystemDB()
    {
        List<GridTileInfo> gridInfo = new List<GridTileInfo>();

        // z is the outer loop, so a tile's list index is z * GridXLength + x. Only the stored data
        // is rebuilt here; no tile objects are created or destroyed.
        for (int zPos = 0; zPos < OuterGridSettings.GridZLength; zPos++)
        {
            for (int xPos = 0; xPos < OuterGridSettings.GridXLength; xPos++)
            {
                bool innerGrid = InnerGridSettings.IsInside(xPos, zPos);
                float newHeight = GridSystemHelper.GetHeightValue(xPos, zPos, innerGrid);
                gridInfo.Add(new GridTileInfo().SetValues(xPos, zPos, newHeight, innerGrid));
            }
        }

        gridSystemDB.SetTileList(gridInfo);
        gridSystemDB.SetGridLengths(OuterGridSettings.GridXLength, OuterGridSettings.GridZLength);
        SaveScene();
    }
    #endregion

    #region Generate
    public void ActivateGenerateGrid(bool roadRegenerate = false)
    {
        SetupGridSystemExtension();
        
        // Activate generation of grid.
        if (!GridSystemHelper.AbleToGenerate())
        {
            // Return if user didnt input all needed parameter for grid generation.
            return;
        }

        // Inner borders come from the outer grid and transition borders from the inner ones, so
        // this order must hold.
        SetupBorders();
        
        // Setup grid accordingly.
        if (!gridSystemDB.CompareGridLengths(OuterGridSettings.GridXLength, OuterGridSettings.GridZLength))
        {
            // Clear the grid to add new values (we need to update a new amount of tiles in grid as list of tiles missmatch).
            GenerateTypelessTiles();
        }
        else
        {
            // Update the existing tiles in the grid by comparing the list.
            // Make sure the grid does not update (add/remove tiles on the edge but updates for randomness) to the transition border grid.
            GridSystemHelper.UpdateGeneratedTiles();
        }
        // Runs on both paths, so types are reapplied even when tiles were only updated.
        GridSystemHelper.SetTileTypeOfTiles();
        
        // GenerateRoad rebuilds the navmesh itself after setting road types, so a road generation
        // triggers only one rebuild.
        if (!roadRegenerate)
        {
            // Save the scene since it need to save navmesh data for the new generated tiles.
            // Will only be true if we are generating a road.
            SaveScene();
        }
    }
    
    private void GenerateTypelessTiles()
    {
        // Passing true skips the navmesh rebuild, since the tiles are recreated right after.
        ClearGrid(true);
        
        // Create grid for the outer / inner grid with hidden and non hidden tiles.
        gridSystemDB.SetGridLengths(OuterGridSettings.GridXLength, OuterGridSettings.GridZLength);
        GridSystemHelper.CreateTypelessTilesList();
        
        // Loops through list of all tiles and instantiates tiles with the correct values.
        foreach (GridTileInfo grid in gridSystemDB.Tiles)
        {
            InstantiateTile(grid.GridPosX, grid.GridPosZ, grid.Height);
        }
    }
    
    /// <summary>
    /// Example with the default spacing: tile (2,1) sits at x = 2*1.5 + 0.5*1.5 = 3.75 and z =
    /// 1*1.3 = 1.3. Only odd rows get the half-tile shift.
    /// </summary>
    private void InstantiateTile(int xPos, int zPos, float newHeight = 1)
    {
        // Create grid / Instantiate Tiles.
        float xCurrentPos = xPos * tileXSpaceCorrection;

        float zCurrentPos = zPos * tileZSpaceCorrection;

        // Has to be on ODD zPos are the rows that is odd
        if (zPos % 2 == 1)
        {
            xCurrentPos += (tileXOddOffset * tileXSpaceCorrection);
        }

        // Names the gameObject for easy realisation in hierarchy.
        GameObject tile = Instantiate(tileParentPrefab, new Vector3(0, 0, 0),
                                      Quaternion.identity, gridParentTransform);

        // With -90 about X, the prefab's local Z points world up.
        tile.transform.localEulerAngles = new Vector3(-90, 0, 0);
        tile.transform.localPosition = new Vector3(xCurrentPos, 0, zCurrentPos);
        tile.name = $"Hex coord {xPos},{zPos}";

        Transform actualTile = tile.transform.GetChild(0);
        // The prefab needs at least one child. Height goes into that child's local z scale,
        // keeping its x and y scale.
        actualTile.localScale = new Vector3(actualTile.localScale.x, actualTile.localScale.y, newHeight);
    }
    
    public void ClearGrid(bool regenerate = false)
    {
        // Start at the end to remove since removing grid will remove child count
        for (int index = gridParentTransform.childCount - 1; index >= 0; index--)
        {
            DestroyImmediate(gridParentTransform.GetChild(index).gameObject);
        }

        gridSystemDB.ClearInfo();
        
        if (!regenerate)
        {
            // Save the scene since it is a new navmesh.
            SaveScene();
        }
    }
    
    public void GenerateFlora()
    {
        SetupGridSystemExtension();

        for (int index = 0; index < gridParentTransform.childCount; index++)
        {
            // Rolled for every child, including children without a FloraParent.
            float rndChance = Random.Range(0f, 1f);
            FloraParent parent = gridParentTransform.GetChild(index).GetComponentInChildren<FloraParent>();
            if (parent != null)
            {
                // Flora is cleared before the roll, so tiles that fail it end up empty.
                parent.ClearFlora();
                parent.FloraTypes = FloraTypes;

                if (rndChance <= FloraRndGenChance)
                {
                    // Integer Random.Range excludes its max, hence the + 1: with 1 and 6 each tile gets
                    // 1 to 6 plants.
                    parent.AddFloraChildren(Random.Range(FloraMinAmountPerTile, FloraMaxAmountPerTile + 1),
                                            FloraMaxRndRotation);
                }
            }
        }
        
        SaveScene();
    }
    
    public void ClearFlora()
    {
        // Unlike GenerateFlora, this does not rebuild the navmesh.
        for (int index = 0; index < gridParentTransform.childCount; index++)
        {
            FloraParent parent = gridParentTransform.GetChild(index).GetComponentInChildren<FloraParent>();
            if (parent != null)
            {
                parent.ClearFlora();
            }
        }
    }
    #endregion

    #region Road
    public void GenerateRoad()
    {
        // Passing true suppresses the grid's own navmesh rebuild. The grid and tile types are
        // refreshed first so road types are set on top of them.
        ActivateGenerateGrid(true);
        // Read once, since each read may rebuild all curves and allocates a new list.
        List<Vector3> curves = bezierCurve.Curves;
        
        for (int index = 0; index < gridSystemDB.Tiles.Count; index++)
        {
            Vector3 tileCoord = new Vector3(gridSystemDB.Tiles[index].GridPosX, 0, gridSystemDB.Tiles[index].GridPosZ);
            for (int i = 0; i < curves.Count; i++)
            {
                // Exact match works because curve coords are whole tile indices with y at 0.
                // Points from several curves may hit the same tile, which is simply set again.
                if (curves[i] == tileCoord)
                {
                    GridSystemHelper.SetTileTypeOfTile(index, RoadTileTypeIndex);
                }
            }
        }

        SaveScene();
    }
    #endregion

    /// <summary>
    /// Despite the name, this does not write the scene. It only rebuilds each NavMeshSurface found
    /// on active objects under the grid parent.
    /// </summary>
    public void SaveScene()
    {
        // Navmesh: Builds navmesh for the grid everytime the grid is updated.
        NavMeshSurface[] navMeshSurfaces = gridParentTransform.GetComponentsInChildren<NavMeshSurface>();
        foreach (NavMeshSurface navMeshSurface in navMeshSurfaces)
        {
            navMeshSurface.BuildNavMesh();
        }
        
        Debug.Log("Saved");
    }
}
