/*
 * Reads the mouse each frame and, depending on State, raycasts for tiles or for towers and units.
 * In Placing, DetectTile moves the tower preview to the tile under the cursor. In Selecting,
 * DetectTower records the hovered tower, and DetectUnit outlines the hovered unit and turns left
 * clicks into UnitManager selections. In every detector, a pointer over UI counts as no hit. When
 * the static InputEnabled flag, which UnitDrag also reads, is off, selection stops, and once the
 * cursor leaves the previewed tile the preview is cleared and State becomes None.
 */
using UnityEngine.EventSystems;
using UnityEngine;

public class PlayerInteractionController : MonoBehaviour
{
    public enum InteractionState
    {
        None,
        Placing,
        Selecting,
    }       

    public InteractionState State { get; set; }

    [SerializeField] private LayerMask tileLayer;
    [SerializeField] private LayerMask towerLayer;
    [SerializeField] private LayerMask unitLayer;

    [HideInInspector] public PlaceableTile Tile;
    [HideInInspector] public TowerSelectionHandler TowerSelection;
    [HideInInspector] public TowerSelectionHandler CurrentSelection;
    public bool MouseOnSelection { get; private set; }

    /// <summary>
    /// Tile from the previous DetectTile, so a frame with input off can tell the cursor has moved
    /// to another tile.
    /// </summary>
    private PlaceableTile prevTile;

    private UnitSelectionHandler CurrentUnitHover;

    public static bool InputEnabled = true;

    private void Awake()
    {
        State = InteractionState.Selecting;
    }

    private void Update()
    {
        if(InputEnabled == false)
        {
            //mouse left prefab -> Show no tower
            if (Tile != null && Tile.Previewing && Tile != prevTile)
            {
                Debug.Log("unhit");
                Tile.RemovePreviewDefense();
                State = InteractionState.None;
            }
        }

        // None does nothing, Placing only looks for tiles, and Selecting looks for towers and
        // units in the same frame while input is on.
        switch (State)
        {
            case InteractionState.None: break;
            case InteractionState.Placing: DetectTile();
                break;
            case InteractionState.Selecting:
                if (InputEnabled == false) break;
                DetectTower();
                DetectUnit();
                break;
            
        }
            
    }

    private void DetectTower()
    {

        RaycastHit hit;
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        // Limited to 100 units and ignores trigger colliders.
        Physics.Raycast(ray, out hit, 100, towerLayer, QueryTriggerInteraction.Ignore);

        if (hit.collider == null || EventSystem.current.IsPointerOverGameObject())
        {
            TowerSelection = null;
            MouseOnSelection = false;
            return;
        }
        // True only when the hovered tower is the one already selected.
        MouseOnSelection = CurrentSelection != null && CurrentSelection.gameObject == hit.collider.gameObject;

        TowerSelection = hit.collider.gameObject.GetComponent<TowerSelectionHandler>();
    }

    private void DetectUnit()
    {
        RaycastHit hit;
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        Physics.Raycast(ray, out hit, Mathf.Infinity, unitLayer, QueryTriggerInteraction.Ignore);

        HandleUnitPreview(hit);

        // A click on nothing without Shift deselects all, Shift-click toggles the unit, and a
        // plain click selects only that unit.
        if(Input.GetKeyDown(KeyCode.Mouse0))
        {
            if(hit.collider == null || EventSystem.current.IsPointerOverGameObject())
            {
                if (!Input.GetKey(KeyCode.LeftShift))
                    UnitManager.Instance.DeselectAll();
                return;
            }

            if(Input.GetKey(KeyCode.LeftShift))
            {
                UnitManager.Instance.ShiftClickSelect(hit.collider.gameObject);
                return;
            }

            UnitManager.Instance.ClickSelect(hit.collider.gameObject);
        }
    }

    private void HandleUnitPreview(RaycastHit hit)
    {
        if(hit.collider == null || EventSystem.current.IsPointerOverGameObject())
        {
            if (CurrentUnitHover != null)
                CurrentUnitHover.RemoveOutline();
            CurrentUnitHover = null;
            return;
        }

        // The outline moves off the previous hover; RemoveOutline keeps it on a selected unit.
        if(CurrentUnitHover != null && CurrentUnitHover != hit.collider.GetComponent<UnitSelectionHandler>())
            CurrentUnitHover.RemoveOutline();

        CurrentUnitHover = hit.collider.GetComponent<UnitSelectionHandler>();
        CurrentUnitHover.ShowOutline();
    }

    void DetectTile()
    {

        // Placing drops any tower selection.
        CurrentSelection = null;
        prevTile = Tile;

        RaycastHit hit;
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        Physics.Raycast(ray, out hit, 100, tileLayer, QueryTriggerInteraction.Ignore);

        if (hit.collider == null || EventSystem.current.IsPointerOverGameObject())
        {   
            if(Tile != null && Tile.Previewing)
                Tile.RemovePreviewDefense();
            return;
        }

        // Leaving a tile removes its preview before the new one shows, and the Previewing check
        // stops the preview from being pulled from the pool again each frame.
        if(Tile != null && Tile != hit.collider.GetComponentInChildren<PlaceableTile>() && Tile.Previewing)
            Tile.RemovePreviewDefense();

        Tile = hit.collider.gameObject.GetComponentInChildren<PlaceableTile>();

        if (Tile != null && !Tile.Previewing)
            Tile.ShowPreviewDefense();
    }
}
