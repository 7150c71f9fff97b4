/*
 * Lets the player cycle the selected tower's targeting mode with previous and next buttons,
 * wrapping around a fixed list of five modes. Update acts only when the selection changes to a
 * different non-null defense. It hides the buttons and label if the tower's info lists no target
 * types, and otherwise reads the tower's current mode into targetTypeIndex. The button methods
 * then move that index, send the chosen mode to the tower through ChangeTargetType and refresh the
 * label.
 */
using System;
using static TargetType;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class TargetTypeSelection : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI targetTypeText;
    [SerializeField] private GameObject previousButton;
    [SerializeField] private GameObject nextButton;

    /// <summary>
    /// This is the position in targetTypes of the mode on display, kept in step by Update and both
    /// buttons.
    /// </summary>
    private int targetTypeIndex;
    private GameObject currentSelectedDefense;

    TargetTypeName[] targetTypes =
    {
        TargetTypeName.Close,
        TargetTypeName.First,
        TargetTypeName.Last,
        TargetTypeName.Strong,
        TargetTypeName.Weak
    };

    void Update()
    {
        if (DefenseSelection.Instance.SelectedDefense != null &&
            currentSelectedDefense != DefenseSelection.Instance.SelectedDefense)
        {
            currentSelectedDefense = DefenseSelection.Instance.SelectedDefense;
            if (currentSelectedDefense.GetComponent<TowerStats>().TowerInfo.TargetTypes.Length == 0)
            {
                targetTypeText.text = "";
                previousButton.SetActive(false);
                nextButton.SetActive(false);
                // currentSelectedDefense is already updated here, so this tower is not checked
                // again until the selection changes.
                return;
            }

            previousButton.SetActive(true);
            nextButton.SetActive(true);

            targetTypeIndex = Array.IndexOf(targetTypes, currentSelectedDefense.GetComponent<Tower>().CurrentTargetType);
            targetTypeText.text = targetTypes[targetTypeIndex].ToString();
        }
    }

    public void PreviousTargetType()
    {
        // Wraps from the first entry to the last, e.g. index 0 becomes 4.
        if (targetTypeIndex - 1 < 0)
        {
            targetTypeIndex = targetTypes.Length - 1;
        }
        else
        {
            targetTypeIndex--;
        }

        currentSelectedDefense.GetComponent<Tower>().ChangeTargetType(targetTypes[targetTypeIndex]);
        targetTypeText.text = targetTypes[targetTypeIndex].ToString();
    }

    public void NextTargetType()
    {
        // Wraps past the last entry back to the first, e.g. index 4 becomes 0.
        if (targetTypeIndex + 1 == targetTypes.Length)
        {
            targetTypeIndex = 0;
        }
        else
        {
            targetTypeIndex++;
        }

        currentSelectedDefense.GetComponent<Tower>().ChangeTargetType(targetTypes[targetTypeIndex]);
        targetTypeText.text = targetTypes[targetTypeIndex].ToString();
    }
}
