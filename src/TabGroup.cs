/*
 * Keeps one selected tab among the registered buttons and colours the others idle or hover. It
 * shows only the content object that matches the selected tab's position. Every registration
 * selects the first registered button again, so once all buttons have started, the first one is
 * active.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TabGroup : MonoBehaviour
{
    public List<TabButtonUI> TabButtons;
    [SerializeField] private Color32 tabIdle;
    [SerializeField] private Color32 tabHover;
    [SerializeField] private Color tabActive;
    [SerializeField] private List<GameObject> objectsToSwap;

    private TabButtonUI selectedTab;

    public void AddButton(TabButtonUI button)
    {
        // Creates the list when the inspector did not supply one.
        TabButtons ??= new List<TabButtonUI>();
        TabButtons.Add(button);
        OnTabSelected(TabButtons[0]);
    }

    public void OnTabEnter(TabButtonUI button)
    {
        // ResetTabs skips the selected tab, so its active colour survives hovering.
        ResetTabs();
        if (selectedTab == null || button != selectedTab)
        {
            button.BackgroundImage.color = tabHover;
        }
    }

    public void OnTabExit(TabButtonUI button)
    {
        ResetTabs();
    }

    public void OnTabSelected(TabButtonUI button)
    {
        if (selectedTab != null)
        {
            selectedTab.Deselect();
        }
        selectedTab = button;
        selectedTab.Select();
        ResetTabs();
        button.BackgroundImage.color = tabActive;
        // Sibling index 1 shows objectsToSwap[0], index 2 shows objectsToSwap[1], and so on. A
        // button at sibling index 0 matches no entry, so all content objects are hidden.
        int index = button.transform.GetSiblingIndex() - 1;
        for (int i =0; i < objectsToSwap.Count; i++)
        {
            if (i == index)
            {
                objectsToSwap[i].SetActive(true);
            } else
            {
                objectsToSwap[i].SetActive(false);
            }
        }
    }

    public void ResetTabs()
    {
        foreach (TabButtonUI button in TabButtons)
        {
            if (selectedTab != null && button == selectedTab) continue;
            button.BackgroundImage.color = tabIdle;
        }
    }
}
