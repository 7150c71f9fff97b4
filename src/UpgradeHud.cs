/*
 * Fills three upgrade-path UI blocks each frame from the selected defense's TowerUpgradeHandler.
 * Each block shows a lock overlay, the next upgrade's name, image and cost, the last bought
 * upgrade, and a row of checkboxes for the upgrades taken. UpgradePaths[i] is read with Count and
 * Peek, and its head is the next upgrade. AllUpgrades[i] is indexed by the value from
 * GetPreviousUpgradeIndex, which is negative when nothing is bought on that path. Drawing a capped
 * path also marks the tower FullyUpgraded and unlocks an achievement. UpgradePathBlock groups the
 * inspector references for one block.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UpgradeHud : MonoBehaviour
{
    [SerializeField] private Sprite noUpgradeSprite;
    [SerializeField] private Sprite maxUpgradeSprite;
    [SerializeField] private UpgradePathBlock path1;
    [SerializeField] private UpgradePathBlock path2;
    [SerializeField] private UpgradePathBlock path3;

    /// <summary>
    /// Keys 1 to 3 match the path indexes passed to TowerUpgradeHandler and are filled in Awake.
    /// </summary>
    private Dictionary<int, UpgradePathBlock> upgradeUIBlocks = new Dictionary<int, UpgradePathBlock>();
    /// <summary>
    /// Each entry is written and then read within the same loop iteration in Update.
    /// </summary>
    private Dictionary<int, bool> lockedPaths = new Dictionary<int, bool>();

    private void Awake()
    {
        upgradeUIBlocks[1] = path1;
        upgradeUIBlocks[2] = path2;
        upgradeUIBlocks[3] = path3;
    }

    private void Update()
    {
        var towerUpgradeHandler = DefenseSelection.Instance.SelectedDefense?.GetComponent<TowerUpgradeHandler>();

        // When nothing is selected or the selection has no handler, the blocks keep whatever was
        // last drawn.
        if (towerUpgradeHandler == null)
        {
            return;
        }

        for (var i = 1; i < 4; i++)
        {
            var prevIndex = towerUpgradeHandler.GetPreviousUpgradeIndex(i);

            // Once two paths are active, every other path is locked; with three paths, that locks
            // the one remaining path.
            if (towerUpgradeHandler.GetActiveUpgradePathIndexes().Count() == 2 &&
                !towerUpgradeHandler.GetActiveUpgradePathIndexes().Contains(i))
            {
                lockedPaths[i] = true;
            }
            else
            {
                lockedPaths[i] = false;
            }

            upgradeUIBlocks[i].LockObject.SetActive(lockedPaths[i]);
            // One remaining queued upgrade together with HasMaxUpgrade is treated as the cap, so
            // the block shows the max sprite and no cost.
            if (towerUpgradeHandler.UpgradePaths[i].Count == 1 && towerUpgradeHandler.HasMaxUpgrade())
            {
                upgradeUIBlocks[i].NextUpgradeText.text = "";
                upgradeUIBlocks[i].NextUpgradeImage.sprite = maxUpgradeSprite;
                upgradeUIBlocks[i].NextUpgradeImage.GetComponent<RectTransform>().localScale = new Vector3(1.3f, 1.3f, 1.3f);
                upgradeUIBlocks[i].UpgradeCostObj.gameObject.SetActive(false);
                // This branch runs every frame while the condition holds, so Unlock is called
                // again on each of those frames.
                towerUpgradeHandler.FullyUpgraded = true;
                AchievementManager.instance.Unlock("FullyUpgradedDefense");

            }
            else if (towerUpgradeHandler.UpgradePaths[i].Count > 0)
            {
                upgradeUIBlocks[i].NextUpgradeText.text = towerUpgradeHandler.UpgradePaths[i].Peek().Upgrade.UpgradeName;
                upgradeUIBlocks[i].NextUpgradeImage.sprite = towerUpgradeHandler.UpgradePaths[i].Peek().Upgrade.UpgradeImage;
                upgradeUIBlocks[i].NextUpgradeImage.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
                upgradeUIBlocks[i].UpgradeCostText.text = towerUpgradeHandler.UpgradePaths[i].Peek().Upgrade.UpgradeCost.ToString();
                upgradeUIBlocks[i].UpgradeCostObj.gameObject.SetActive(true);
            }
            else
            {
                // An empty path shows the same max look, but it does not set FullyUpgraded or
                // unlock the achievement.
                upgradeUIBlocks[i].NextUpgradeText.text = "";
                upgradeUIBlocks[i].NextUpgradeImage.sprite = maxUpgradeSprite;
                upgradeUIBlocks[i].NextUpgradeImage.GetComponent<RectTransform>().localScale = new Vector3(1.3f, 1.3f, 1.3f);
                upgradeUIBlocks[i].UpgradeCostObj.gameObject.SetActive(false);
            }

            if (prevIndex < 0)
            {
                // With nothing bought yet, a placeholder sprite is shown, stretched wide and flat.
                upgradeUIBlocks[i].PreviousUpgradeText.text = "";
                upgradeUIBlocks[i].PreviousUpgradeImage.sprite = noUpgradeSprite;
                upgradeUIBlocks[i].PreviousUpgradeImage.GetComponent<RectTransform>().localScale =
                    new Vector3(1.5f, 0.6f, 1f);
            }
            else
            {
                upgradeUIBlocks[i].PreviousUpgradeText.text = towerUpgradeHandler.AllUpgrades[i][prevIndex].UpgradeName;
                upgradeUIBlocks[i].PreviousUpgradeImage.sprite = towerUpgradeHandler.AllUpgrades[i][prevIndex].UpgradeImage;
                upgradeUIBlocks[i].PreviousUpgradeImage.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
            }

            SetCheckboxes(prevIndex, i);
        }
    }

    /// <summary>
    /// Turns every checkbox off, then turns on the first prevIndex + 1. For example, prevIndex 2
    /// shows three ticks and -1 shows none, so prevIndex must stay below the checkbox count.
    /// </summary>
    private void SetCheckboxes(int prevIndex, int path)
    {
        for (var i = 0; i < upgradeUIBlocks[path].Checkboxes.Length; i++)
        {
            upgradeUIBlocks[path].Checkboxes[i].gameObject.SetActive(false);
        }

        for (var i = 0; i < prevIndex + 1; i++)
        {
            upgradeUIBlocks[path].Checkboxes[i].gameObject.SetActive(true);
        }
    }
}

/// <summary>
/// Being Serializable lets these references appear as nested inspector fields on UpgradeHud, and
/// read-only properties expose them.
/// </summary>
[Serializable]
public class UpgradePathBlock
{
    [SerializeField] private GameObject lockObject;
    [SerializeField] private TextMeshProUGUI previousUpgradeText;
    [SerializeField] private Image previousUpgradeImage;
    [SerializeField] private TextMeshProUGUI nextUpgradeText;
    [SerializeField] private Image nextUpgradeImage;
    [SerializeField] private TextMeshProUGUI upgradeCostText;
    [SerializeField] private GameObject nextUpgradeCostObj;
    
    [SerializeField] private Image[] checkboxes;

    public GameObject LockObject => lockObject;
    public TextMeshProUGUI PreviousUpgradeText => previousUpgradeText;
    public Image PreviousUpgradeImage => previousUpgradeImage;
    public TextMeshProUGUI NextUpgradeText => nextUpgradeText;
    public Image NextUpgradeImage => nextUpgradeImage;
    public TextMeshProUGUI UpgradeCostText => upgradeCostText;
    public GameObject UpgradeCostObj => nextUpgradeCostObj;
    
    public Image[] Checkboxes => checkboxes;
}
