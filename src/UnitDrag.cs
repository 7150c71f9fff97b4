using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Draws a screen-space drag box and selects the units whose screen positions fall inside it.
/// </summary>
public class UnitDrag : MonoBehaviour
{
    [SerializeField] private RectTransform boxVisual;

    private Camera mainCam;
    private Rect selectionBox;
    private Vector2 startPos;
    private Vector2 endPos;

    private void Start()
    {
        mainCam = Camera.main;
        startPos = Vector2.zero;
        endPos = Vector2.zero;
        // With both corners at zero the box has zero size, which hides it.
        DrawVisual();
    }

    private void Update()
    {
        //when pressing the left mouse key -> start position of the drag
        if(Input.GetKeyDown(KeyCode.Mouse0))
        {
            // A press over UI or while input is off leaves startPos at zero, which makes the hold
            // branch skip dragging.
            if (EventSystem.current.IsPointerOverGameObject() || !PlayerInteractionController.InputEnabled) return;

            startPos = Input.mousePosition;
            selectionBox = new Rect();
        }

        //when holding the left mouse key -> dragging
        if(Input.GetKey(KeyCode.Mouse0))
        {
            // Zero means no drag started, so a drag that really starts at screen (0,0) is ignored.
            if (startPos == Vector2.zero) return;
            endPos = Input.mousePosition;
            DrawVisual();
            DrawSelection();
            PreviewUnits();
        }

        //when releasing the left  mouse key -> end drag and select units
        if(Input.GetKeyUp(KeyCode.Mouse0))
        {
            // A press that started no drag selects nothing on release.
            if (startPos == Vector2.zero) return;
            // Resetting both corners hides the box before the selection is applied.
            startPos = Vector2.zero;
            endPos = Vector2.zero;
            DrawVisual();
            SelectUnits();
        }
    }

    private void DrawVisual()
    {
        Vector2 boxStart = startPos;
        Vector2 boxEnd = endPos;

        // The box is centred between the corners, so dragging in any direction works; from
        // (100,100) to (300,200) it sits at (200,150) with size (200,100).
        Vector2 boxCenter = (boxStart + boxEnd) / 2;
        boxVisual.position = boxCenter;

        Vector2 boxSize = new Vector2(Mathf.Abs(boxStart.x - boxEnd.x), Mathf.Abs(boxStart.y - boxEnd.y));
        boxVisual.sizeDelta = boxSize;
    }

    /// <summary>
    /// Orders the corners so xMin is never above xMax and yMin never above yMax, which
    /// Rect.Contains needs.
    /// </summary>
    private void DrawSelection()
    {
        //x
        if(Input.mousePosition.x < startPos.x)
        {
            selectionBox.xMin = Input.mousePosition.x;
            selectionBox.xMax = startPos.x;
        }
        else
        {
            selectionBox.xMin = startPos.x;
            selectionBox.xMax = Input.mousePosition.x;
        }
        //y
        if (Input.mousePosition.y < startPos.y)
        {
            selectionBox.yMin = Input.mousePosition.y;
            selectionBox.yMax = startPos.y;
        }
        else
        {
            selectionBox.yMin = startPos.y;
            selectionBox.yMax = Input.mousePosition.y;
        }
    }

    private void SelectUnits()
    {
        //deselect all units if all units are preselected but not selected
        if (!Input.GetKey(KeyCode.LeftShift) && UnitManager.Instance.SelectedUnits.Count > 1)
            UnitManager.Instance.DeselectAll();

        //iterate all over all units and select the ones that are in the dragged box
        foreach (GameObject unit in UnitManager.Instance.AllUnits)
        {
            // WorldToScreenPoint gives a z depth; Rect.Contains only tests x and y.
            if(selectionBox.Contains(mainCam.WorldToScreenPoint(unit.transform.position)))
                UnitManager.Instance.DragSelect(unit);
        }
    }

    private void PreviewUnits()
    {
        //iterate all over all units and show a preview for the ones that are in the dragged box
        foreach (GameObject unit in UnitManager.Instance.AllUnits)
        {
            // Units outside the box lose the outline unless selected, because RemoveOutline skips
            // selected units.
            if (selectionBox.Contains(mainCam.WorldToScreenPoint(unit.transform.position)))
                unit.GetComponent<UnitSelectionHandler>().ShowOutline();
            else
                unit.GetComponent<UnitSelectionHandler>().RemoveOutline();
        }
    }
}
