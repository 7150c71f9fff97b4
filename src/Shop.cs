using System;
using TMPro;
using UnityEngine;


/// <summary>
/// Class for keeping track of the currently selected Defense and handling buying of defenses
/// </summary>
public class Shop : MonoBehaviour
{
    private string noDefenseSelectedText = "Shop";
    
    [SerializeField]
    private TextMeshProUGUI selectedDefenseText;

    [SerializeField]
    private ShopItem[] shopItems;

    
    private ShopItem selectedDefense;

    private PlayerManager playerManager;

    [SerializeField, Range(0, 1)]
    private float valueDecreasePercentage = 0.5f;
    
    public static Shop Instance;

    private void Awake() 
    {
        
        // Singleton - because we want to access the attributes of
        // this class, therefore the instance of the class,
        // while programming in other classes,
        // that aren't connected via prefab with eachother.
        if(Instance == null)
        {
            Instance = this;
        }
        else 
        {
            // Here we destroy a duplicate instance.
            Destroy(this);
        }
    }
    
    private void Start()
    {
        playerManager = PlayerManager.Instance;
    }

    private void Update()
    {
        // GetKey is true on every frame the key is held, so resetting repeats until it is
        // released. The selection and build mode are cancelled with it.
        if (Input.GetKey(KeyCode.Escape))
        {
            foreach (ShopItem shopItem in shopItems)
            {
                shopItem.ResetShopItem();
            }
            SetSelectedDefense(null);
            selectedDefenseText.text = noDefenseSelectedText;
        }
    }

    /// <summary>
    /// Method sets the text at the top of the shop to the defenseName, if the defense is hovered
    /// </summary>
    /// <param name="defenseName"></param>
    public void SetHoveredDefenseText(string defenseName = "Shop")
    {
        // The default argument equals noDefenseSelectedText, so a call with no argument means
        // hover ended and shows the selection or the shop title.
        if (defenseName != noDefenseSelectedText)
        {
            selectedDefenseText.text = defenseName;
            return;
        }
        if (selectedDefense != null)
        {
            selectedDefenseText.text = selectedDefense.DefenseName;
            return;
        }
        selectedDefenseText.text = noDefenseSelectedText;
    }

    /// <summary>
    /// Method sets the hoveredDefense the currently selectedDefense of <see cref="Shop"/>,
    /// if the player clicks on a defense, and there isn't another defense selected and changes the BuildManagers state correspondingly
    /// </summary>
    /// <param name="selectedDefense"></param>
    public void SetSelectedDefense(ShopItem selectedDefense)
    {
        // Other items are deselected by name, so two items with the same DefenseName would not
        // clear each other.
        if (selectedDefense != null)
        {
            foreach (ShopItem shopItem in shopItems)
            {
                if (shopItem.DefenseName != selectedDefense.DefenseName)
                {
                    shopItem.ResetShopItem();
                }
            }
            
            this.selectedDefense = selectedDefense;
            BuildManager.Instance.ChangeState(selectedDefense.PrefabKey);
            return;
        }
        
        // A null selection clears the selection and build mode with an empty key.
        this.selectedDefense = null;
        BuildManager.Instance.ChangeState("");
    }

    /// <summary>
    /// Deducts cost of prefab from the players currency and unselects it if the player then left clicks
    /// </summary>
    public void DefensePurchased()
    {
        if (selectedDefense == null)
        {
            return;
        }
        // No balance check is made here; callers rely on shop items being disabled when currency
        // is below cost.
        playerManager.CurrencyAmount -= selectedDefense.DefenseCost;
        selectedDefense.ResetShopItem();
        selectedDefense = null;
        selectedDefenseText.text = noDefenseSelectedText;
    }

    /// <summary>
    /// Deducts amount of currency from the players currency, if player bought an upgrade for a tank
    /// </summary>
    /// <param name="amount"></param>
    public void UpgradePurchased(int amount)
    {
        playerManager.CurrencyAmount -= amount;
    }

    /// <summary>
    /// Adds half of the amount the defense, which is getting sold, costs to the players currency
    /// </summary>
    /// <param name="totalDefenseCost"></param>
    public void DefenseSold(int totalDefenseCost)
    {
        // The refund is cut by the percentage and truncated; for a cost of 75 at 0.5 that gives
        // 37.5, so 37 is added.
        float valueToDec =  totalDefenseCost * valueDecreasePercentage;
        playerManager.CurrencyAmount += (int)valueToDec;
    }
}
