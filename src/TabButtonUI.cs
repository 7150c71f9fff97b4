/*
 * Passes pointer enter, exit and click on a tab to its TabGroup, which does the colouring and
 * content switching. The group calls back Select and Deselect, which raise the UnityEvents wired
 * in the inspector.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

public class TabButtonUI : MonoBehaviour, IPointerEnterHandler, IPointerClickHandler, IPointerExitHandler
{
    [SerializeField] private TabGroup tabGroup;
    public Image BackgroundImage;
    public UnityEvent OnTabSelected;
    public UnityEvent OnTabDeselected;

    void Start()
    {
        // Register the tab button with the tab group.
        tabGroup.AddButton(this);
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        tabGroup.OnTabSelected(this);
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        tabGroup.OnTabEnter(this);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        tabGroup.OnTabExit(this);
    }

    public void Select()
    {
        OnTabSelected?.Invoke();
    }

    public void Deselect()
    {
        OnTabDeselected?.Invoke();
    }
}
