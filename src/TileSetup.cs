using UnityEngine;

/// <summary>
/// Sits on the tile parent prefab and dresses the tile as the selected tile type.
/// </summary>
public class TileSetup : MonoBehaviour
{
    [SerializeField] private MeshFilter topMeshFilter;
    [SerializeField] private MeshRenderer topMeshRenderer;
    [SerializeField] private MeshCollider topMeshCollider;
    [SerializeField] private MeshFilter bottomMeshFilter;
    [SerializeField] private MeshRenderer bottomMeshRenderer;
    [SerializeField] private FloraParent floraParent;

    public TileTypeCollection TileTypes;
    [SerializeField, HideInInspector] private TileType selectedTileType;

    public string SelectedTileTypeName => selectedTileType != null ? selectedTileType.Name : null;

    public void SetTileType(string name)
    {
        selectedTileType = TileTypes.Types.Find(type => type.Name == name);
    }

    public void UpdateTile()
    {
        topMeshFilter.sharedMesh = selectedTileType.TopMesh;
        topMeshRenderer.sharedMaterial = selectedTileType.TopMaterial;
        topMeshCollider.sharedMesh = selectedTileType.TopMesh;
        topMeshCollider.convex = selectedTileType.TopMeshColliderConvex;
        topMeshCollider.isTrigger = selectedTileType.TopMeshColliderIsTrigger;

        bottomMeshFilter.sharedMesh = selectedTileType.BottomMesh;
        bottomMeshRenderer.sharedMaterial = selectedTileType.BottomMaterial;

        // The type's mask names a single layer; its bit index is the layer number.
        int layer = (int)Mathf.Log(selectedTileType.LayerMask.value, 2);
        gameObject.layer = layer;
        topMeshCollider.gameObject.layer = layer;

        floraParent.FloraGenActive = selectedTileType.FloraParentActive;
    }
}
