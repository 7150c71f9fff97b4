using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The three upgrade paths of a tower, keyed 1 to 3. At most two paths can be taken, and only one
/// of them to its end.
/// </summary>
public class TowerUpgradeHandler : MonoBehaviour
{
    [SerializeField] private TowerUpgrade[] path1;
    [SerializeField] private TowerUpgrade[] path2;
    [SerializeField] private TowerUpgrade[] path3;

    private Dictionary<int, TowerUpgrade[]> paths;
    private TowerStats towerStats;

    /// <summary>
    /// The upgrades not bought yet of each path, the next one first.
    /// </summary>
    public Dictionary<int, Queue<TowerUpgrade>> UpgradePaths { get; private set; }
    public Dictionary<int, int> MaxPathValues { get; private set; }
    public Dictionary<int, List<TowerUpgradeBase>> AllUpgrades { get; private set; }
    public bool FullyUpgraded { get; set; }

    private void Awake()
    {
        towerStats = GetComponent<TowerStats>();

        paths = new Dictionary<int, TowerUpgrade[]> { { 1, path1 }, { 2, path2 }, { 3, path3 } };
        MaxPathValues = paths.ToDictionary(path => path.Key, path => path.Value.Length);
        AllUpgrades = paths.ToDictionary(path => path.Key, path => path.Value.Select(upgrade => upgrade.Upgrade).ToList());
    }

    /// <summary>
    /// A tower taken from the pool again starts with no upgrades and its base models.
    /// </summary>
    private void OnEnable()
    {
        UpgradePaths = paths.ToDictionary(path => path.Key, path => new Queue<TowerUpgrade>(path.Value));
        FullyUpgraded = false;

        // Base models first, since a later upgrade can hide the model of an earlier one.
        foreach (TowerUpgrade upgrade in paths.Values.SelectMany(path => path))
        {
            upgrade.ModelChanges.ResetBaseModels();
        }
        foreach (TowerUpgrade upgrade in paths.Values.SelectMany(path => path))
        {
            upgrade.ModelChanges.DisableUpgradeModels();
        }
    }

    /// <summary>
    /// Index of the last upgrade bought on the path, -1 when none.
    /// </summary>
    public int GetPreviousUpgradeIndex(int pathIndex)
    {
        return MaxPathValues[pathIndex] - UpgradePaths[pathIndex].Count - 1;
    }

    public List<int> GetActiveUpgradePathIndexes()
    {
        return paths.Keys.Where(pathIndex => GetPreviousUpgradeIndex(pathIndex) >= 0).ToList();
    }

    /// <summary>
    /// True once some path has all its upgrades bought.
    /// </summary>
    public bool HasMaxUpgrade()
    {
        return paths.Keys.Any(pathIndex => MaxPathValues[pathIndex] > 0 && UpgradePaths[pathIndex].Count == 0);
    }

    /// <summary>
    /// The same rules as the upgrade HUD: not locked, an upgrade left, not the last one of a second
    /// path, affordable.
    /// </summary>
    private bool CanBuyUpgrade(int pathIndex)
    {
        List<int> activePaths = GetActiveUpgradePathIndexes();
        Queue<TowerUpgrade> path = UpgradePaths[pathIndex];

        if (activePaths.Count == 2 && !activePaths.Contains(pathIndex))
            return false;
        if (path.Count == 0 || (path.Count == 1 && HasMaxUpgrade()))
            return false;
        return PlayerManager.Instance.CurrencyAmount >= path.Peek().Upgrade.UpgradeCost;
    }

    public void BuyUpgrade(int pathIndex)
    {
        if (!CanBuyUpgrade(pathIndex))
            return;

        TowerUpgrade towerUpgrade = UpgradePaths[pathIndex].Dequeue();
        Shop.Instance.UpgradePurchased(towerUpgrade.Upgrade.UpgradeCost);
        towerStats.UpgradeTower(towerUpgrade.Upgrade);
        towerUpgrade.ModelChanges.ChangeModels();
    }
}
