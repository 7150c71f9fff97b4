using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Single instance holding the unit selection and handling right-click move orders.
/// </summary>
public class UnitManager : MonoBehaviour
{
    [SerializeField] private LayerMask groundLayerMask;
    [SerializeField] private LayerMask towerLayerMask;

    public List<GameObject> SelectedUnits { get; private set; }

    [SerializeField] private GameObject[] allUnits;
    public GameObject[] AllUnits => allUnits;

    //Get Access from everyone
    public static UnitManager Instance;

    [SerializeField] private string moveIndicationKey;

    [SerializeField] private string moveLoopIndicationKey;
    private GameObject movementLoopIndicator;

    private void Awake()
    {
        //when no instance reference is given, assign a reference to the instance 
        if (Instance != null)
        {
            // Only this component is removed, not its GameObject, so the first instance stays in
            // Instance.
            Destroy(this);
        }
        else
        {
            Instance = this;
        }

        // Each instance, including one about to be destroyed, gets an empty selection list.
        SelectedUnits = new List<GameObject>();
        movementLoopIndicator = null;
    }

    private void Update()
    {
        HandleMovement();
    }

    //select unit with a normal click
    public void ClickSelect(GameObject unit)
    {
        DeselectAll();
        SelectUnit(unit);
    }

    //select unit with a left shift click -> select and deselect immediately
    public void ShiftClickSelect(GameObject unit)
    {
        // Shift-click toggles, so clicking a selected unit again deselects it.
        if(!SelectedUnits.Contains(unit))
        {
            SelectUnit(unit);
        }
        else
        {
            DeselectUnit(unit);
        }
    }

    //select unit with a drag -> need to register separately so that shift click works too
    public void DragSelect(GameObject unit)
    {
        // Drag adds but never removes, so a drag with shift held grows the selection.
        if(!SelectedUnits.Contains(unit))
        {
            SelectUnit(unit);
        }
    }

    public void DeselectAll()
    {
        // i-- and i++ cancel, so index 0 is always read; DeselectUnit removes that entry, and the
        // loop ends once the list is empty.
        for(int i = 0; i < SelectedUnits.Count; i--, i++)
            DeselectUnit(SelectedUnits[i]);
    }
    private void SelectUnit(GameObject unit)
    {
        unit.GetComponent<UnitSelectionHandler>().ShowOutline();
        unit.GetComponent<UnitSelectionHandler>().Selected = true;
        SelectedUnits.Add(unit);
    }
    public void DeselectUnit(GameObject unit)
    {
        unit.GetComponent<UnitSelectionHandler>().Selected = false;
        unit.GetComponent<UnitSelectionHandler>().RemoveOutline();
        SelectedUnits.Remove(unit);
    }

    private void HandleMovement()
    {
        //when pressing the right mouse button and having selected at least one unit -> Try to order to move
        if(SelectedUnits.Count > 0 && Input.GetKeyDown(KeyCode.Mouse1))
        {
            var pos = GetMouseWorldPosition();
            //dont allow to move on top of towers or out of bounds from tilemap
            if (pos == Vector3.zero)
                return;

            // Points on a ring 0.8 units around the click; with 4 units they lie at 0, 90, 180 and
            // 270 degrees.
            var calcPos = GetPositionListAround(pos, .8f, SelectedUnits.Count);

            StartCoroutine(ShowUnitMovementIndicator(pos));
            ShowMovementLoopIndicator(pos);

            //move to accoroidng position
            for (int i = 0; i < SelectedUnits.Count; i++)
            {
                // A single unit goes to the exact point instead of onto the ring.
                if(SelectedUnits.Count == 1) //only one unit movement
                {
                    SelectedUnits[i].GetComponent<UnitMovement>().MoveTo(pos);
                }
                else //multiple unit movement
                {
                    SelectedUnits[i].GetComponent<UnitMovement>().MoveTo(calcPos[i]);
                }
            }
        }
    }

    IEnumerator ShowUnitMovementIndicator(Vector3 pos)
    {
        //show indiaction to right clicked position for 1.5s and then disappear
        GameObject marker = ObjectPooler.Instance.GetPoolObject(moveIndicationKey);
        marker.transform.position = pos;

        // Pooled marker is returned after 1.5 seconds, even if a newer order came first.
        yield return new WaitForSeconds(1.5f);
        ObjectPooler.Instance.ReturnPoolObject(moveIndicationKey, marker);
    }

    private void ShowMovementLoopIndicator(Vector3 pos)
    {
        // Only one loop marker exists; a new order returns the old one to the pool first.
        if (movementLoopIndicator != null)
        {
            ObjectPooler.Instance.ReturnPoolObject(moveLoopIndicationKey, movementLoopIndicator);
            movementLoopIndicator = null;
        }

        movementLoopIndicator = ObjectPooler.Instance.GetPoolObject(moveLoopIndicationKey);
        // Raised 0.1 so it sits just above the ground.
        movementLoopIndicator.transform.position = new Vector3(pos.x, pos.y + .1f, pos.z);
    }

    private Vector3 GetMouseWorldPosition()
    {
        Vector3 pos = Vector3.zero;
        Vector2 targetPos = Input.mousePosition;
        Ray ray = Camera.main.ScreenPointToRay(targetPos);
        //check if the target mouse position is above a tower
        if (Physics.Raycast(ray, 500f, towerLayerMask))
            return Vector3.zero;
        //else get the position from the ground layer
        if (Physics.Raycast(ray, out RaycastHit hit, 500f, groundLayerMask))
        {
            pos = hit.point;
        }
        return pos;
    }

    private List<Vector3> GetPositionListAround(Vector3 startPosition, float distance, int positionCount)
    {
        //get different 360/count equally distanced positions for mutiple unit movement
        List<Vector3> positionArray = new List<Vector3>();
        for (int i = 0; i < positionCount; i++)
        {
            // The circle is split evenly, so count 3 gives 0, 120 and 240 degrees.
            float angle = i * (360f / positionCount);
            Vector3 dir = ApplyRotationToVector(new Vector3(1, 0), angle);
            Vector3 position = startPosition + dir * distance;
            positionArray.Add(position);
        }
        return positionArray;
    }

    private Vector3 ApplyRotationToVector(Vector3 vec, float angle)
    {
        // A rotation about the vertical axis keeps the points flat around the target.
        return Quaternion.Euler(0, angle, 0) * vec;
    }
}
