using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// Class for showing statistics about defenses, in the shop
/// </summary>
public class ShopItem : MonoBehaviour, IPointerEnterHandler, IPointerDownHandler, IPointerExitHandler
{
    [SerializeField]
    private TowerBase towerBase;

    [SerializeField]
    private string defenseName;

    private Image btnImage;
    
    private Button btn;
    
    private Image defenseImage;

    private TextMeshProUGUI defenseCostText;

    private int lastCurrencyAmount = -1;

    private bool isSelected;

    private PlayerManager playerManager;

    /// <summary>
    /// Gets the prefabKey of the corresponding entity from the TowerInfo
    /// </summary>
    public string PrefabKey { get { return towerBase.TowerInfo.PrefabKey; } }

    public int DefenseCost { get { return towerBase.TowerCost; } }

    public string DefenseName { get { return defenseName; } }

    private void Start()
    {
        playerManager = PlayerManager.Instance;
        
        btnImage = GetComponent<Image>();
        btnImage.alphaHitTestMinimumThreshold = 0.1f;
        
        btn = GetComponent<Button>();
        // The first child must hold the defense icon Image.
        defenseImage = transform.GetChild(0).GetComponent<Image>();

        // The first TextMeshProUGUI found under this item is used as the cost label.
        defenseCostText = GetComponentInChildren<TextMeshProUGUI>();
        defenseCostText.text = towerBase.TowerCost.ToString();
    }

    private void Update()
    {
        if(lastCurrencyAmount != playerManager.CurrencyAmount)
        {
            lastCurrencyAmount = playerManager.CurrencyAmount;

            // The argument is true when the player cannot afford the tower, which disables the
            // item.
            SetShopItemLocked(lastCurrencyAmount < towerBase.TowerCost);
        }
    }

    /// <summary>
    /// Method based on the currently available amount of currency it enables or disables a defense, with animations and changes in the button itself
    /// </summary>
    /// <param name="locked"></param>
    private void SetShopItemLocked(bool locked)
    {
        // locked means unaffordable: the button cannot be clicked, the icon is half transparent and
        // the cost shows red.
        if (locked)
        {
            btn.interactable = false;
            defenseImage.color = new Color(defenseImage.color.r, defenseImage.color.g, defenseImage.color.b, 0.5f);
            defenseCostText.color = Color.red;
        }
        else
        {

            btn.interactable = true;
            defenseImage.color = new Color(defenseImage.color.r, defenseImage.color.g, defenseImage.color.b, 1f);
            defenseCostText.color = Color.white;
        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        if(btn.IsInteractable())
            Shop.Instance.SetHoveredDefenseText(defenseName);
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (btn.IsInteractable())
        {
            // Each press toggles selection, so pressing a selected item again deselects it and
            // ends build mode.
            isSelected = !isSelected;

            Shop.Instance.SetSelectedDefense(isSelected ? this : null);

            btnImage.color = isSelected ? btn.colors.selectedColor : btn.colors.normalColor;
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        if(btn.IsInteractable())
            Shop.Instance.SetHoveredDefenseText();
    }

    /// <summary>
    /// Method to unselect the item in the shop, both visually and in the logic
    /// </summary>
    public void ResetShopItem()
    {
        // Only the visual and local flag are reset; Shop keeps its own reference to the selection.
        isSelected = false;
        btnImage.color = btn.colors.normalColor;
    }

    
}
