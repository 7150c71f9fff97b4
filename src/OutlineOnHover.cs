/*
 * Gives an object an outline that reacts to the mouse. Awake adds an Outline component with the
 * default color, width and mode, and collects the OutlineOnHover scripts of any linked
 * OtherOutlines. On mouse enter and exit it applies the hover or default settings to its own
 * outline and to each linked script, so a group of objects lights up together. Linked objects take
 * this object's colors and widths, not their own.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.EventSystems;
using Unity.VisualScripting;

public class OutlineOnHover : MonoBehaviour
{
    [Tooltip("Outline mode")] public Outline.Mode OutlineMode;

    [Header("Outline Settings")]
    [Tooltip("The default width of the outline of the model")][Range(0, 10)] public float DefaultOutlineWidth = 1f;
    [Tooltip("The width of the outline of the model when hovered over with the cursor")][Range(0, 10)] public float OnHoverOutlineWidth = 1f;
    [Tooltip("The default color of the outline")] public Color DefaultOutlineColor = Color.red;
    [Tooltip("The color of the outline when hovered over with the cursor")] public Color OnHoverOutlineColor = Color.green;

    [Header("Optional Settings")]
    [Tooltip("Also outline another object with this one")] public GameObject[] OtherOutlines;
    private List<OutlineOnHover> otherOutlineScripts = new List<OutlineOnHover>();

    private Outline _outline;

    /// <summary>
    /// Adds a new Outline at runtime and copies the Inspector defaults into it before any hover can
    /// happen.
    /// </summary>
    private void Awake()
    {
        //Setting the Outline script on the object
        _outline = transform.AddComponent<Outline>();

        _outline.OutlineColor = DefaultOutlineColor;
        _outline.OutlineWidth = DefaultOutlineWidth;
        _outline.OutlineMode = OutlineMode;

        if (OtherOutlines.Length > 0)
        {
            foreach (GameObject g in OtherOutlines)
            {
                // Each linked object needs its own OutlineOnHover, because its outline is changed
                // through SetOutlineColor and SetOutlineWidth.
                otherOutlineScripts.Add(g.GetComponent<OutlineOnHover>());
            }
        }
    }

    private void OnMouseEnter()
    {
        // With no EventSystem in the scene, hovering changes nothing.
        if (EventSystem.current == null) return;

        //Set the outline color of the object and the other outlines if there are any
        SetOutlineColor(OnHoverOutlineColor);
        SetOutlineWidth(OnHoverOutlineWidth);

        if (otherOutlineScripts.Count > 0)
        {
            foreach (OutlineOnHover script in otherOutlineScripts)
            {
                // Linked objects get this object's hover values. A green hover here turns a linked
                // object green even if its own hover color is different.
                script.SetOutlineColor(OnHoverOutlineColor);
                script.SetOutlineWidth(OnHoverOutlineWidth);
            }
        }
    }

    private void OnMouseExit()
    {
        if (EventSystem.current == null) return;

        //Set the outline color of the object and the other outlines it there are any
        SetOutlineColor(DefaultOutlineColor);
        SetOutlineWidth(DefaultOutlineWidth);

        if (otherOutlineScripts.Count > 0)
        {
            // On exit the linked objects likewise get this object's default color and width, not
            // their own defaults.
            foreach (OutlineOnHover script in otherOutlineScripts)
            {
                script.SetOutlineColor(DefaultOutlineColor);
                script.SetOutlineWidth(DefaultOutlineWidth);
            }
        }
    }

    /// <summary>
    /// Public so that another OutlineOnHover can recolor this one. It relies on Awake having
    /// already created _outline.
    /// </summary>
    public void SetOutlineColor(Color color)
    {
        _outline.OutlineColor = color;
    }

    public void SetOutlineWidth(float width)
    {
        _outline.OutlineWidth = width;
    }
}
