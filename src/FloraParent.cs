/*
 * Places flora objects on a UI rect split into six wedge-shaped triangles around its centre, one
 * wedge per flora child while free wedges remain. Adding a child first rebuilds the trianglesUsed
 * flags from the existing FloraSetup children. It then picks a free wedge, takes a random point
 * inside it, and hands the wedge, a flora type index and a random rotation to the new child's
 * FloraSetup. Fetching a wedge's vertices also marks that wedge as used, so the flags and the
 * children's stored Triangle values stay in step. ClearFlora removes all children or only those of
 * one type.
 */
using UnityEngine;
using UnityEngine.UI;

public class FloraParent : MonoBehaviour
{
    public int SelectedFloraTypeIndex
    {
        get;
        set;
    }

    [SerializeField] private RectTransform floraParentRectTransform;
    [SerializeField] private GameObject floraChildPrefab;
    public FloraTypeCollection FloraTypes;
    [HideInInspector] public float FloraMaxRandomRotation;
    [HideInInspector] public bool FloraGenActive;

    [SerializeField, HideInInspector]
    private bool[] trianglesUsed = new bool[6];

    public void AddFloraChildren(int amount, float maxRndRotation)
    {
        // Only this batch call checks FloraGenActive; AddFloraChild called on its own does not.
        if (!FloraGenActive) return;

        for (int i = 0; i < amount; i++)
        {
            AddFloraChild(maxRndRotation);
        }
    }

    public void AddFloraChild(float maxRndRotation, int index = -1)
    {
        CheckFloraChildren();

        GameObject ui = Instantiate(floraChildPrefab, new Vector3(0, 0, 0), Quaternion.identity, floraParentRectTransform);

        int triangle = GetRandomTriangle();
        ui.transform.localPosition = GetRandomPositionInTriangle(triangle);

        FloraSetup uiSetup = ui.GetComponent<FloraSetup>();
        uiSetup.FloraTypes = FloraTypes;

        // An index of -1 means a random type; the integer Random.Range excludes its upper bound,
        // so the pick is always a valid index of FloraTypes.Types.
        index = index == -1 ? Random.Range(0, FloraTypes.Types.Count) : index;
        uiSetup.UpdateFlora(triangle, index, Random.Range(0, maxRndRotation));
    }

    public void CheckFloraChildren()
    {
        for (int i = 0; i < trianglesUsed.Length; i++)
        {
            trianglesUsed[i] = false;
        }

        foreach (FloraSetup child in GetComponentsInChildren<FloraSetup>())
        {
            trianglesUsed[child.Triangle] = true;
        }
    }

    private int GetRandomTriangle()
    {
        int random = Random.Range(0, 6);

        bool allUsed = true;

        // allUsed ends up true only if every entry is true.
        foreach (var item in trianglesUsed)
        {
            if (allUsed)
                allUsed = item;
        }

        // When every wedge is taken, the first random pick stands, so a seventh child shares a
        // wedge; otherwise picks repeat until a free wedge turns up.
        if (!allUsed)
        {
            while (trianglesUsed[random])
            {
                random = Random.Range(0, 6);
            }
        }

        return random;
    }

    private Vector3 GetRandomPositionInTriangle(int triangle)
    {
        float u = Random.Range(0.2f, .8f), v = Random.Range(0.2f, .8f);

        // u and v each lie in 0.2–0.8; if their sum passes 1 the point would fall outside the
        // triangle, so both are mirrored, e.g. 0.7 and 0.6 become 0.3 and 0.4.
        if (u + v > 1)
        {
            u = 1 - u;
            v = 1 - v;
        }

        var tri = GetTrianglesVertices(triangle);

        // Barycentric blend: with u 0.3 and v 0.4 the point takes 0.3 of the first outer corner,
        // 0.3 of the second and 0.4 of the centre; the Vector2 result becomes a Vector3 with z 0.
        return (1 - u - v) * tri[1] + u * tri[2] + v * tri[0];
    }

    private Vector2[] GetTrianglesVertices(int triangle)
    {
        RectTransform rect = floraParentRectTransform;

        // The origin plus six hexagon points at half the rect's extents, listed in order around
        // it; wedge n uses the origin and points n+1 and n+2, and wedge 5 wraps back to point 1.
        Vector2[] corners = new Vector2[7];
        corners[0] = Vector2.zero;
        corners[1] = new Vector2(0, rect.rect.yMin) / 2;
        corners[2] = new Vector2(rect.rect.xMax, rect.rect.yMin / 2) / 2;
        corners[3] = new Vector2(rect.rect.xMax, rect.rect.yMax / 2) / 2;
        corners[4] = new Vector2(0, rect.rect.yMax) / 2;
        corners[5] = new Vector2(rect.rect.xMin, rect.rect.yMax / 2) / 2;
        corners[6] = new Vector2(rect.rect.xMin, rect.rect.yMin / 2) / 2;

        var triangles = new Vector2[3] {
            corners[0],
            corners[triangle + 1],
            triangle + 2 < corners.Length ? corners[triangle + 2] : corners[1]
        };

        trianglesUsed[triangle] = true;

        return triangles;
    }

    public void ClearFlora(int index = -1)
    {
        if (index == -1)
        {
            // Counting down keeps the remaining indices valid while DestroyImmediate removes
            // children at once.
            for (int i = floraParentRectTransform.childCount - 1; i >= 0; i--)
            {
                DestroyImmediate(floraParentRectTransform.GetChild(i).gameObject);
            }

            for (int i = 0; i < trianglesUsed.Length; i++)
            {
                trianglesUsed[i] = false;
            }
        }
        else
        {
            // Flags are not reset here; the next CheckFloraChildren rebuilds them from the
            // children left.
            for (int i = floraParentRectTransform.childCount - 1; i >= 0; i--)
            {
                GameObject child = floraParentRectTransform.GetChild(i).gameObject;

                if (child.GetComponent<FloraSetup>().SelectedFloraTypeIndex == index)
                    DestroyImmediate(child);
            }
        }
    }
}
