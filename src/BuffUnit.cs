/*
 * Buffs towers on tiles within a unit's range while the unit stands still. EnableBuff collects the
 * tile colliders inside a sphere of the unit's range and sets the active stat. Each frame, Update
 * fades the range decal and applies the buff to any tile whose tower isn't yet recorded in
 * buffedTiles. DisableBuff clears the active stat and reverts the last applied stat on every
 * collected tile that still holds a tower. UnitMovement calls both methods every frame, so the
 * enabledBuff guard turns repeat calls into no-ops.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering.Universal;

public class BuffUnit : Unit
{
    [SerializeField] private LayerMask placeableTilesLayer;
    [Header("buff")]
    [SerializeField] private AdjacentTilesBuff.StatToBuff statToBuff;
    [SerializeField] private float statBuffAmount;
    [Header("visuals")]
    [SerializeField] private GameObject buffRing;
    /// <summary>
    /// Opacity set on the decal in the inspector, used as the ceiling of the fade-in.
    /// </summary>
    private float buffRingOpacity;
    private DecalProjector buffDecal;

    private List<Collider> tiles;
    /// <summary>
    /// Amount last applied to each tile's tower; a tile with no entry gets the buff on the next
    /// Update.
    /// </summary>
    private Dictionary<Collider, float> buffedTiles;

    private bool enabledBuff;

    private AdjacentTilesBuff.StatToBuff stat;
    private AdjacentTilesBuff.StatToBuff lastStat;
    float totalBuffAmount;

    public override void Awake()
    {
        base.Awake();

        buffDecal = buffRing.GetComponent<DecalProjector>();
        buffRingOpacity = buffDecal.fadeFactor;
        buffDecal.fadeFactor = 0f;
    }

    public void EnableBuff()
    {
        if (enabledBuff)
            return;

        totalBuffAmount = 0;


        enabledBuff = true;
        tiles = new List<Collider>();
        buffedTiles = new Dictionary<Collider, float>();
        Collider[] cols = Physics.OverlapSphere(this.transform.position, UnitStats.Range, placeableTilesLayer);

        buffRing.transform.localScale = new Vector3(UnitStats.Range, UnitStats.Range, 1);

        foreach (Collider col in cols)
        {
            // Skips a tile whose Defense is this same object.
            if (col.GetComponentInChildren<PlaceableTile>().Defense != gameObject)
            {
                tiles.Add(col);
            }
        }

           stat = statToBuff;
           totalBuffAmount += statBuffAmount;
          
        
    }

    public void DisableBuff()
    {
        if (!enabledBuff)
            return;

        enabledBuff = false;
        stat = AdjacentTilesBuff.StatToBuff.None;

        foreach (Collider t in tiles)
        {
            if (t != null && t.GetComponentInChildren<PlaceableTile>().Defense != null)
            {

                // Damage is a multiplier, so it is reset to 1; other stats were added, so the
                // total is subtracted.
                if (lastStat == AdjacentTilesBuff.StatToBuff.Damage)
                    t.GetComponentInChildren<PlaceableTile>().Defense.GetComponent<TowerStats>().ChangeBuffMultiplier(lastStat, 1);
                else
                    t.GetComponentInChildren<PlaceableTile>().Defense.GetComponent<TowerStats>().ChangeBuffAmount(lastStat, -totalBuffAmount);

            }
        }
    }

    // Update is called once per frame
    private void Update()
    {
        //Fade in and out the buff radius
        if (enabledBuff)
        {
            // Fading in at 0.25 per second takes 2 seconds to reach an opacity of 0.5; fading out
            // at 0.6 per second takes about 0.83 seconds.
            buffDecal.fadeFactor = Mathf.Clamp(buffDecal.fadeFactor + Time.deltaTime * 0.25f, 0, buffRingOpacity);
        }
        else
        {
            buffDecal.fadeFactor = Mathf.Clamp(buffDecal.fadeFactor - Time.deltaTime * .6f, 0, buffRingOpacity);
        }

        //Check if there are any buffs no need to go further
        if (stat == AdjacentTilesBuff.StatToBuff.None)
            return;


       foreach (Collider t in tiles)
        {
            // A sold tower's entry is dropped, so a tower built later on that tile gets the buff.
            if (t.GetComponentInChildren<PlaceableTile>().Defense == null)
            {
                buffedTiles.Remove(t);
                continue;
            }

            // Additive stats get only the increase: a recorded 2 and a total of 3 adds 1. Damage
            // is a multiplier and is set to the total.
            if (buffedTiles.ContainsKey(t) && totalBuffAmount > buffedTiles[t])
            {
                if (stat == AdjacentTilesBuff.StatToBuff.Damage)
                    t.GetComponentInChildren<PlaceableTile>().Defense.GetComponent<TowerStats>().ChangeBuffMultiplier(stat, totalBuffAmount);
                else
                    t.GetComponentInChildren<PlaceableTile>().Defense.GetComponent<TowerStats>().ChangeBuffAmount(stat, totalBuffAmount - buffedTiles[t]);

                buffedTiles[t] = totalBuffAmount;

            }
            else if (t.GetComponentInChildren<PlaceableTile>().Defense != null && !buffedTiles.ContainsKey(t))
            {
                if (stat == AdjacentTilesBuff.StatToBuff.Damage)
                    t.GetComponentInChildren<PlaceableTile>().Defense.GetComponent<TowerStats>().ChangeBuffMultiplier(stat, statBuffAmount);
                else
                    t.GetComponentInChildren<PlaceableTile>().Defense.GetComponent<TowerStats>().ChangeBuffAmount(stat, statBuffAmount);

                buffedTiles.Add(t, statBuffAmount);

            }
        }

        // Kept because DisableBuff sets stat to None before reverting and still needs the stat
        // that was applied.
        lastStat = stat;
    }
}
