using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// A component that controls the mouse cursor when the cursor hits the pop up box while it is in exit mode
/// </summary>
public class FadeButtonPart : MonoBehaviour, IPointerEnterHandler, IPointerClickHandler, IPointerExitHandler
{
    private FadeButton quitPopupBtn;

    private void Awake()
    {
        // The FadeButton is looked up on this object or a parent, so the part may be a child
        // graphic of the button.
        quitPopupBtn = GetComponentInParent<FadeButton>();

        if (TryGetComponent(out Image image))
        {
            // Pixels below 10% alpha do not take pointer events, so transparent corners of the
            // sprite do not count as hovering.
            image.alphaHitTestMinimumThreshold = 0.1f;
        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        quitPopupBtn.ActivateHoverEffect();
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        quitPopupBtn.Click();
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        quitPopupBtn.DeactivateHoverEffect();
    }
}
