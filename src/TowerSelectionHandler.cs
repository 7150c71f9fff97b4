/*
 * Selects and deselects the tower it sits on. Selecting turns on its outline, lowers the shop
 * panel's top edge, moves its scrollbar to 1 and hands this tower to DefenseSelection. Deselecting
 * reverses the outline, panel and scrollbar and hides the indicators.
 */
using UnityEngine;
using UnityEngine.UI;

public class TowerSelectionHandler : MonoBehaviour
{
    public GameObject[] AttackRangeIndicator;
    public PlaceableTile Tile { get; set; } = null;//tile the tower is on

    public void SelectTower()
    {
        this.GetComponent<Outline>().enabled = true;
        Shop.Instance.gameObject.GetComponent<RectTransform>().offsetMax = new Vector2(-35, -745);
        Shop.Instance.gameObject.GetComponent<ScrollRect>().verticalScrollbar.value = 1;
        DefenseSelection.Instance.SetUI(this.gameObject);
        DefenseSelection.Instance.enabled = true;
    }

    public void DeselectTower(bool stillOnTower)
    {
        this.GetComponent<Outline>().enabled = false;
        Shop.Instance.gameObject.GetComponent<RectTransform>().offsetMax = new Vector2(-35, -15);
        Shop.Instance.gameObject.GetComponent<ScrollRect>().verticalScrollbar.value = 0;
        DefenseSelection.Instance.DisableIndicators();
        // With stillOnTower true, DefenseSelection stays enabled.
        if (!stillOnTower)
        {
            DefenseSelection.Instance.enabled = false;
        }
    }
}
