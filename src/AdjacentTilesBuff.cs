using System.Collections.Generic;
using UnityEngine;

//used to buff tower stats of adjacent towers

public class AdjacentTilesBuff : MonoBehaviour//component in every Tower Prefab, but only used on those with the bonus on every upgrade
{
    /// <summary>
    /// None means no buff is applied; the other values pick the stat of neighbouring towers to
    /// change.
    /// </summary>
    public enum StatToBuff { None, Damage, FireRate, Range}//the stat that gets buffed

    [SerializeField] LayerMask placeableTilesLayer;//used to only check for placeable tiles

    List<Collider> tiles;//placeable tiles in range

    Dictionary<Collider, float> buffedTiles;//used to store by which amount a stat of a tower is allready buffed

    StatToBuff stat;//to track stat, save statToBuff in there
    /// <summary>
    /// OnDisable uses lastStat because it holds the stat last applied in Update.
    /// </summary>
    StatToBuff lastStat;//needed if tower is disabled, if disbaled it wouldn't be set at 0
    float buffAmount;//buff amount for one tile
    /// <summary>
    /// Total of all ChangeAdjacentBuff calls. Example: two upgrades with 0.1 each give 0.2.
    /// </summary>
    float totalBuffAmount;//saves how much the buff is at all

    void OnEnable()
    {
        tiles = new List<Collider>();
        buffedTiles = new Dictionary<Collider, float>();

        // Tiles within radius 1 of the tower count as adjacent.
        Collider[] ColliderArray = Physics.OverlapSphere(transform.position, 1f, placeableTilesLayer);//Overlapsphere is a circle around it in which it finds all objects in 'placeableTilesLayer'

        foreach (Collider col in ColliderArray)//goes through all tiles around the tower
        {
            if(col.GetComponentInChildren<PlaceableTile>().Defense != this.gameObject)
                tiles.Add(col);//adds every tile except the one this tower is on
        }

        stat = StatToBuff.None;
        totalBuffAmount = 0;//a pooled tower placed again starts without the buffs of its last placement
    }

    void OnDisable()//removes buff from placeable tiles
    {
        foreach(Collider col in tiles)
        {
            if (col != null)
            {
                if (col.GetComponentInChildren<PlaceableTile>().Defense != null)
                    col.GetComponentInChildren<PlaceableTile>().Defense.GetComponent<TowerStats>().ChangeBuffAmount(lastStat, -totalBuffAmount);
            }
        }
    }

    void Update()
    {
        if (stat == StatToBuff.None)//if nothing should be buffed, no tiles are listed
            return;

        foreach (Collider col in tiles)//goes through tile list
        {
            if (col.GetComponentInChildren<PlaceableTile>().Defense == null)//tower on the tile was removed, so a tower placed there later gets the buff again
            {
                buffedTiles.Remove(col);
                continue;
            }

            // Buffed tiles track the amount already given, so an upgrade adds only the difference:
            // 0.2 - 0.1 = 0.1.
            if(buffedTiles.ContainsKey(col) && totalBuffAmount>buffedTiles[col])//buff was raised by an upgrade, apply only the difference
            {
                col.GetComponentInChildren<PlaceableTile>().Defense.GetComponent<TowerStats>().ChangeBuffAmount(stat, totalBuffAmount-buffedTiles[col]);//apply BuffEffect to TowerStats
                buffedTiles[col]=totalBuffAmount;
                continue;
            }

           
            if (col.GetComponentInChildren<PlaceableTile>().Defense != null && !buffedTiles.ContainsKey(col))//if tile not already listed and there is a tower in range
            {
                col.GetComponentInChildren<PlaceableTile>().Defense.GetComponent<TowerStats>().ChangeBuffAmount(stat, buffAmount);//apply BuffEffect to TowerStats
                buffedTiles.Add(col,buffAmount);
            }
        }
        lastStat = stat;
    }

    /// <summary>
    /// Each call adds to the total; calls never subtract, so a tower that is upgraded again only
    /// raises the buff.
    /// </summary>
    public void ChangeAdjacentBuff(StatToBuff statToBuff, float amount)
    {
        stat = statToBuff;
        buffAmount = amount;
        totalBuffAmount += buffAmount;
    }
}
