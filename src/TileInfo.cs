/*
 * Exposes a tile type set in the Inspector, readable but not settable from code.
 */
using UnityEngine;

public class TileInfo : MonoBehaviour
{
    [SerializeField] private TileType tileType;

    public TileType TileType
    {
        get
        {
            return tileType;
        }
    }
}
