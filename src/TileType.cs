/*
 * Assets describing each tile kind: prefab, layer mask, top and bottom meshes and materials, top
 * collider options and a FloraParentActive flag. TileTypeCollection gathers them in a list.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "TileType", menuName = "Grid system/Tile/Type")]
public class TileType : ScriptableObject
{
    public string Name;
    public string PoolKey;

    public GameObject Prefab;
    public LayerMask LayerMask;

    [Space(10)]
    public Material TopMaterial;
    public Mesh TopMesh;
    public bool TopMeshColliderConvex;
    public bool TopMeshColliderIsTrigger;

    [Space(10)]
    public Material BottomMaterial;
    public Mesh BottomMesh;

    [Space(10)]
    public bool FloraParentActive;
}

[CreateAssetMenu(fileName = "TileTypeCollection", menuName = "Grid system/Tile/Type collection")]
public class TileTypeCollection : ScriptableObject
{
    public List<TileType> Types = new List<TileType>();
}
