/*
 * Pairs a TowerUpgradeBase asset with its ModelChange of objects to switch on and off.
 */
using UnityEngine;

[System.Serializable]
public class TowerUpgrade
{
    [SerializeField] TowerUpgradeBase upgrade;
    [SerializeField] ModelChange modelChanges;

    public TowerUpgradeBase Upgrade { get => upgrade; }
    public ModelChange ModelChanges { get => modelChanges; }
}
