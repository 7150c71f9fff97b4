/*
 * Assets describing each flora kind: mesh, materials, base rotation and scale, and optional
 * NavMeshObstacle data. FloraTypeCollection lists them, and flora children store an index into
 * that list.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "FloraType", menuName = "Grid system/Flora/Type")]
public class FloraType : ScriptableObject
{
    public enum Shape { Capsule, Box }

    public string Name;
    public string PoolKey;

    public Mesh Mesh;
    public Material[] Materials;

    public Vector3 Rotation = Vector3.zero;
    public Vector3 Scale = Vector3.one;

    [Header("Nav Mesh Obstacle")]
    public bool NavObstacleActive;
    /// <summary>
    /// Capsule uses radius and height, Box uses size, and center applies to both.
    /// </summary>
    public Shape NavObstacleShape;
    public Vector3 NavObstacleCenter;
    public float NavObstacleRadius;
    public float NavObstacleHeight;
    public Vector3 NavObstacleSize;
}

[CreateAssetMenu(fileName = "FloraTypeCollection", menuName = "Grid system/Flora/Type collection")]
public class FloraTypeCollection : ScriptableObject
{
    public List<FloraType> Types = new List<FloraType>();
}
