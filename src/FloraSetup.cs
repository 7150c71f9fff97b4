/*
 * Applies a flora type from FloraTypes to this object: rotation, scale, name, mesh, materials and
 * NavMeshObstacle settings. The three-argument UpdateFlora stores the wedge and random rotation
 * given by FloraParent. The one-argument form then reapplies everything using the stored rotation,
 * so the type can be changed later without a new rotation.
 */
using UnityEngine;
using UnityEngine.AI;

public class FloraSetup : MonoBehaviour
{
    public int Triangle
    {
        get
        {
            return triangle;
        }
    }

    public int SelectedFloraTypeIndex
    {
        get
        {
            return selectedFloraTypeIndex;
        }
        set
        {
            selectedFloraTypeIndex = value;
        }
    }

    [SerializeField, HideInInspector] private int triangle;
    [SerializeField, HideInInspector] private float rndRotation;

    [SerializeField] private MeshFilter meshFilter;
    [SerializeField] private MeshRenderer meshRenderer;
    [SerializeField] private NavMeshObstacle navMeshObstacle;

    [Header("Flora types")]
    public FloraTypeCollection FloraTypes;
    [SerializeField, HideInInspector] private int selectedFloraTypeIndex;

    public void UpdateFlora(int triangle, int index, float rndRotation)
    {
        this.triangle = triangle;
        this.rndRotation = rndRotation;
        UpdateFlora(index);
    }

    public void UpdateFlora(int index)
    {
        SelectedFloraTypeIndex = index;
        // The index is stored before the lookup, so an index outside FloraTypes.Types is kept even
        // though the list indexer throws and nothing else changes.
        FloraType type = FloraTypes.Types[index];

        transform.localRotation = Quaternion.Euler(type.Rotation);

        // The type's Euler rotation only picks the pose. With Rotation (0,0,0) the quaternion's x
        // part is 0 and the object spins about z. With (90,0,0) x is about 0.707, so the random
        // angle goes about x under fixed y and z of 90.
        if (transform.localRotation.x == 0)
        {
            transform.localRotation = Quaternion.Euler(0, 0, rndRotation);
        }
        else
        {
            transform.localRotation = Quaternion.Euler(rndRotation, 90, 90);
        }

        transform.localScale = type.Scale;

        gameObject.name = type.Name;
        meshFilter.mesh = type.Mesh;
        meshRenderer.materials = type.Materials;

        if (type.NavObstacleActive)
        {
            navMeshObstacle.enabled = true;

            navMeshObstacle.center = type.NavObstacleCenter;

            if (type.NavObstacleShape == FloraType.Shape.Capsule)
            {
                navMeshObstacle.shape = NavMeshObstacleShape.Capsule;
                navMeshObstacle.radius = type.NavObstacleRadius;
                navMeshObstacle.height = type.NavObstacleHeight;
            }
            else if (type.NavObstacleShape == FloraType.Shape.Box)
            {
                navMeshObstacle.shape = NavMeshObstacleShape.Box;
                navMeshObstacle.size = type.NavObstacleSize;
            }
        }
        else
        {
            navMeshObstacle.enabled = false;

            navMeshObstacle.radius = type.NavObstacleRadius;
            navMeshObstacle.height = type.NavObstacleHeight;
            navMeshObstacle.size = type.NavObstacleSize;
        }
    }
}
