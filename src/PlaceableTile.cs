/*
 * Manages what stands on a build tile. PlaceableTile shows a pooled preview of the tower chosen in
 * BuildManager, places a second pooled instance at the spawn point, and returns it to the pool
 * when it is removed. BoostTile, when present on the same object, multiplies one stat of that
 * tower while it stands there. PlayerInteractionController drives the preview calls. PlaceDefense
 * ends by removing the preview, so a preview under the same key must be showing.
 */
using UnityEngine;
using UnityEngine.AI;

/// <summary>
/// Its methods read tile.Defense without a null check, so they run only between PlaceDefense and
/// RemoveDefense.
/// </summary>
public class BoostTile : MonoBehaviour
{
    [SerializeField] private AdjacentTilesBuff.StatToBuff StatToBuff; 
    [SerializeField] private float multiplier = 1.5f;
    private PlaceableTile tile;

    private void Awake()
    {
        tile = GetComponent<PlaceableTile>();
    }

    public void ApplyBuff()
    {
        tile.Defense.GetComponent<TowerStats>().ChangeBuffMultiplier(StatToBuff, multiplier);
    }
    public void RemoveBuff()
    {
        tile.Defense.GetComponent<TowerStats>().ChangeBuffMultiplier(StatToBuff, 1);
    }
}

public class PlaceableTile : MonoBehaviour
{
    [SerializeField] private Transform spawnPoint;

    private GameObject currentPreviewObj;
    private Collider detectionCollider;

    private GameObject defense;

    private GameObject[] attackIndicators;

    private BoostTile boostTile;

    public bool Previewing => currentPreviewObj != null;
    public GameObject Defense => defense;
    private void Awake()
    {
        boostTile = GetComponent<BoostTile>();
    }
    public void ShowPreviewDefense()
    {
        // Nothing is previewed on an occupied tile or when the build key is empty.
        if (defense != null || BuildManager.Instance.DefensePrefabKey == "")
            return;

        currentPreviewObj = ObjectPooler.Instance.GetPoolObject(BuildManager.Instance.DefensePrefabKey);
        detectionCollider = currentPreviewObj.GetComponentInChildren<TowerEnemyDetection>().gameObject.GetComponent<Collider>();

        currentPreviewObj.GetComponent<Outline>().enabled = true;
        // The preview's enemy detection is switched off; RemovePreviewDefense switches it back on
        // because the pooled object is reused.
        detectionCollider.enabled = false;

        currentPreviewObj.transform.position = spawnPoint.position;

        attackIndicators = currentPreviewObj.GetComponent<TowerSelectionHandler>().AttackRangeIndicator;
        foreach(var indicator in attackIndicators)
        {
            indicator.transform.localScale = new Vector3(currentPreviewObj.GetComponent<TowerStats>().Range, currentPreviewObj.GetComponent<TowerStats>().Range, indicator.transform.localScale.z);
        }
    }

    public void RemovePreviewDefense()
    {   
        if(BuildManager.Instance.DefensePrefabKey == "")
            return;

        currentPreviewObj.GetComponent<Outline>().enabled = false;
        detectionCollider.enabled = true;

        ObjectPooler.Instance.ReturnPoolObject(BuildManager.Instance.DefensePrefabKey, currentPreviewObj);
        currentPreviewObj = null;

        // Indicators are shrunk to zero because the pooled object keeps its scale for its next
        // use.
        foreach(var indicator in attackIndicators)
        {
            indicator.transform.localScale = new Vector3(0, 0, indicator.transform.localScale.z);
        }

        attackIndicators = null;
    }

    public void PlaceDefense()
    {
        defense = ObjectPooler.Instance.GetPoolObject(BuildManager.Instance.DefensePrefabKey);
        defense.transform.position = spawnPoint.position;
        
        if (defense.GetComponent<AdjacentTilesBuff>()) defense.GetComponent<AdjacentTilesBuff>().enabled = true;
        if (defense.GetComponent<NavMeshObstacle>()) defense.GetComponent<NavMeshObstacle>().enabled = true;
        if (boostTile != null)
        {
            boostTile.ApplyBuff();
        }

        defense.GetComponent<TowerSelectionHandler>().Tile = this;

        RemovePreviewDefense();
    }

    public void RemoveDefense()
    {
        if (defense.GetComponent<AdjacentTilesBuff>()) defense.GetComponent<AdjacentTilesBuff>().enabled = false;
        if (defense.GetComponent<NavMeshObstacle>()) defense.GetComponent<NavMeshObstacle>().enabled = false;
        if (boostTile != null)
        {
            boostTile.RemoveBuff();
        }
        // Returned under the tower's own key, because BuildManager's key may have changed since
        // the tower was placed.
        ObjectPooler.Instance.ReturnPoolObject(defense.GetComponent<TowerStats>().TowerInfo.PrefabKey, defense);

        // A null Defense lets the tile show a preview again and makes BuffUnit drop its entry.
        defense = null;
    }
}
