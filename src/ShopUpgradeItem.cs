/*
 * Styles the upgrade button for one upgrade path of the selected defense each frame, using
 * pathIndex to pick that path from its TowerUpgradeHandler. A last upgrade on a fully upgraded
 * tower, or an empty path, shows the button opaque but disabled. If the next upgrade is affordable
 * the button is enabled. If it costs more than the player's currency, the button is disabled,
 * dimmed to half alpha and its cost text turns red.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ShopUpgradeItem : MonoBehaviour
{

    //sets the state of the upgrade item os the tower is not upgradable yet.
    [SerializeField] private Button nextUpgradeButton;
    [SerializeField] private CanvasGroup canvasGroup;
    [SerializeField] private TextMeshProUGUI defenseCostText;

    

    [SerializeField] private int pathIndex = 1;

    void Update()
    {
        var path = DefenseSelection.Instance.SelectedDefense?.GetComponent<TowerUpgradeHandler>()
            .UpgradePaths[pathIndex];
        if (path != null && path.Count == 1 &&
            DefenseSelection.Instance.SelectedDefense.GetComponent<TowerUpgradeHandler>().HasMaxUpgrade())
        {
            canvasGroup.alpha = 1;
            nextUpgradeButton.interactable = false;
        }
        else if (path != null && path.Count > 0)
        {
            // The argument is true when the player cannot afford the queued upgrade, e.g. 40
            // currency against a cost of 50 gives true and the dimmed state.
            SetUpgradeItemState(PlayerManager.Instance.CurrencyAmount < path.Peek().Upgrade.UpgradeCost);
        }
        else if (path != null)
        {
            canvasGroup.alpha = 1;
            nextUpgradeButton.interactable = false;
        }
        else
        {
            // With no selected defense, the item falls back to the enabled look.
            SetUpgradeItemState(false);
        }
    }

    private void SetUpgradeItemState(bool state)
    {
        if (state)
        {
            nextUpgradeButton.interactable = false;
            canvasGroup.alpha = 0.5f;
            defenseCostText.color = Color.red;
        }
        else
        {
            nextUpgradeButton.interactable = true;
            canvasGroup.alpha = 1f;
            defenseCostText.color = Color.white;
        }
    }
}
