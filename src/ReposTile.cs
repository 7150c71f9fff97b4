/*
 * In edit mode as well as play mode, ticking repos once lays the children out as a staggered grid,
 * keeps each child's height, then clears the flag.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ReposTile : MonoBehaviour
{
    [SerializeField] private Vector2 gridLength = new Vector2(50, 50);
    [SerializeField] private float tileXSpaceCorrection = 1.732f;
    [SerializeField] private float tileZSpaceCorrection = 1.5f;
    [SerializeField] private float tileXOddOffset = .5f;

    [SerializeField] private bool repos = false;

    private void Update()
    {
        if (!repos) return;

        int rowLength = (int)gridLength.x;

        for (int z = 0; z < gridLength.y; z++)
        {
            for (int x = 0; x < gridLength.x; x++)
            {
                float posX = x * tileXSpaceCorrection;
                float posZ = z * tileZSpaceCorrection;

                // Odd rows shift by half a step: x 2, z 1 gives 2 × 1.732 + 0.5 × 1.732 = 4.33 and
                // z 1.5.
                if (z % 2 == 1)
                    posX += tileXOddOffset * tileXSpaceCorrection;

                float yPos = transform.GetChild(x + z * rowLength).position.y;

                transform.GetChild(x + z * rowLength).position = new Vector3(posX, yPos, posZ);
            }
        }

        repos = false;
    }
}
