using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Panel of the selected tower: its info, range indicators, upgrades and selling. Enabled while a
/// tower is selected.
/// </summary>
public class DefenseSelection : MonoBehaviour
{
    [SerializeField] private GameObject selectionPanel;
    [SerializeField] private TextMeshProUGUI defenseNameText;
    [SerializeField] private TextMeshProUGUI defenseDescriptionText;
    [SerializeField] private Image defenseImage;
    [SerializeField] private PlayerInteractionController playerInteractionController;

    public GameObject SelectedDefense { get; private set; }

    public static DefenseSelection Instance { get; private set; }

    private void Awake()
    {
        if (Instance == null) Instance = this;
        else Destroy(this);
    }

    private void OnDisable()
    {
        selectionPanel.SetActive(false);
        SelectedDefense = null;
    }

    public void SetUI(GameObject tower)
    {
        SelectedDefense = tower;

        TowerInfo towerInfo = tower.GetComponent<TowerStats>().TowerInfo;
        defenseNameText.text = towerInfo.TowerName;
        defenseDescriptionText.text = towerInfo.TowerDescription;
        defenseImage.sprite = towerInfo.TowerImage;
        selectionPanel.SetActive(true);

        SetIndicators();
    }

    /// <summary>
    /// Scales the range indicators of the selected tower on x and y to its range.
    /// </summary>
    public void SetIndicators()
    {
        if (SelectedDefense == null)
            return;

        float range = SelectedDefense.GetComponent<TowerStats>().Range;
        foreach (GameObject indicator in SelectedDefense.GetComponent<TowerSelectionHandler>().AttackRangeIndicator)
        {
            indicator.transform.localScale = new Vector3(range, range, indicator.transform.localScale.z);
        }
    }

    public void DisableIndicators()
    {
        if (SelectedDefense == null)
            return;

        foreach (GameObject indicator in SelectedDefense.GetComponent<TowerSelectionHandler>().AttackRangeIndicator)
        {
            indicator.transform.localScale = new Vector3(0, 0, indicator.transform.localScale.z);
        }
    }

    /// <summary>
    /// Button target of the upgrade path blocks, pathIndex 1 to 3.
    /// </summary>
    public void UpgradePath(int pathIndex)
    {
        SelectedDefense.GetComponent<TowerUpgradeHandler>().BuyUpgrade(pathIndex);
        SetIndicators();
    }

    /// <summary>
    /// Refunds part of the tower's cost with its upgrades and frees its tile.
    /// </summary>
    public void SellDefense()
    {
        TowerSelectionHandler towerSelection = SelectedDefense.GetComponent<TowerSelectionHandler>();

        Shop.Instance.DefenseSold(SelectedDefense.GetComponent<TowerStats>().TowerCost);

        towerSelection.DeselectTower(false);
        playerInteractionController.CurrentSelection = null;

        towerSelection.Tile.RemoveDefense();
        towerSelection.Tile = null;
    }
}
