using System;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Switches between placing and selecting and handles left clicks in the world: places the
/// previewed defense or selects and deselects towers.
/// </summary>
public class BuildManager : MonoBehaviour
{
    [SerializeField] private PlayerInteractionController playerInteractionController;

    /// <summary>
    /// Pool key of the defense being placed; empty while not placing.
    /// </summary>
    public string DefensePrefabKey { get; private set; } = "";

    public event Action PlacementPreviewEnter;
    public event Action PlacementPreviewExit;

    public static BuildManager Instance { get; private set; }

    private void Awake()
    {
        if (Instance == null) Instance = this;
        else Destroy(this);
    }

    private void Update()
    {
        if (!PlayerInteractionController.InputEnabled || !Input.GetKeyDown(KeyCode.Mouse0) ||
            EventSystem.current.IsPointerOverGameObject())
            return;

        switch (playerInteractionController.State)
        {
            case PlayerInteractionController.InteractionState.Placing:
                PlaceDefense();
                break;
            case PlayerInteractionController.InteractionState.Selecting:
                SelectTower();
                break;
        }
    }

    private void PlaceDefense()
    {
        PlaceableTile tile = playerInteractionController.Tile;
        if (tile == null || !tile.Previewing)
            return;

        tile.PlaceDefense();
        Shop.Instance.DefensePurchased();
        ChangeState("");
    }

    private void SelectTower()
    {
        TowerSelectionHandler clicked = playerInteractionController.TowerSelection;
        TowerSelectionHandler current = playerInteractionController.CurrentSelection;

        if (clicked == null)
        {
            if (current != null)
                current.DeselectTower(false);
            playerInteractionController.CurrentSelection = null;
            return;
        }

        if (current != null)
            current.DeselectTower(true);
        clicked.SelectTower();
        playerInteractionController.CurrentSelection = clicked;
    }

    /// <summary>
    /// A prefab key starts placing that defense; an empty key goes back to selecting.
    /// </summary>
    public void ChangeState(string prefabKey)
    {
        // The preview is returned under the key it was taken with, so it goes before the key changes.
        PlaceableTile tile = playerInteractionController.Tile;
        if (tile != null && tile.Previewing)
            tile.RemovePreviewDefense();

        if (prefabKey == "")
        {
            DefensePrefabKey = "";
            playerInteractionController.State = PlayerInteractionController.InteractionState.Selecting;
            PlacementPreviewExit?.Invoke();
            return;
        }

        if (playerInteractionController.CurrentSelection != null)
        {
            playerInteractionController.CurrentSelection.DeselectTower(false);
            playerInteractionController.CurrentSelection = null;
        }

        DefensePrefabKey = prefabKey;
        playerInteractionController.State = PlayerInteractionController.InteractionState.Placing;
        PlacementPreviewEnter?.Invoke();
    }
}
