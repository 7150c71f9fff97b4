/*
 * Toggles the Outline for hover and selection; while Selected, RemoveOutline leaves the outline
 * on.
 */
using UnityEngine;

public class UnitSelectionHandler : MonoBehaviour
{

    public bool Selected { get; set; }

    public void ShowOutline()
    {
        GetComponent<Outline>().enabled = true;
    }
    public void RemoveOutline()
    {
        if (Selected)
            return;

        GetComponent<Outline>().enabled = false;
    }
}
