using System;
using UnityEngine;
using UnityEngine.EventSystems;

//Script for buildings on the map overview screen.
//It allow the player to press on the buildings to select a level
//It also sets the UI for each buildings and it's npc/sidelevel

public class LevelSelection : MonoBehaviour
{
    [Header("Key for LevelManager")]
    [Range(1, 10.9f)] public float LevelNumber;
    [HideInInspector] public bool InOverview = true;

    private Level level = new Level();
    public GameObject ActiveLevelIndicator;
    [SerializeField] private GameObject[] lockedSmokes;

    private bool isUnlocked;
    private Outline outline;

    //If player is playing a level, check if the building is also connected to another building
    public void SetLevel(Level value, bool activeLevel)
    {
        level = value;
        // The Outline component is fetched on every SetLevel call and must be present on the
        // building before this runs.
        outline = GetComponent<Outline>();

        //Check if level is unlocked:
        if (value.levelSaveItem.isUnlocked)
        {
            isUnlocked = true;
            outline.enabled = true;
            // A locked building is hidden, so the unlocked branch must reactivate it when a later
            // call finds it unlocked.
            gameObject.SetActive(true);

            if (ActiveLevelIndicator != null)
            {
                ActiveLevelIndicator.SetActive(activeLevel);
            }

            if(lockedSmokes != null)
            {
                foreach(var smoke in lockedSmokes)
                {
                    smoke.SetActive(false);
                }
            }

            //Check if level has an Npc/Sidelevel
            if (value.extraBuildings.Length > 0)
            {
                // Extra buildings unlock together with their main building; they are locked again
                // only by their own SetLevel call.
                foreach (GameObject npc in value.extraBuildings)
                {
                    npc.GetComponent<Outline>().enabled = true;
                    npc.GetComponent<LevelSelection>().isUnlocked = true;
                }
            }
        }
        //If not unlocked
        else
        {
            isUnlocked = false;
            outline.enabled = false;

            if (ActiveLevelIndicator != null)
            {
                ActiveLevelIndicator.SetActive(activeLevel);
            }

            if(lockedSmokes != null)
            {
                foreach(var smoke in lockedSmokes)
                {
                    smoke.SetActive(true);
                }
            }

            if (value.extraBuildings.Length > 0)
            {
                foreach (GameObject npc in value.extraBuildings)
                {
                    npc.GetComponent<Outline>().enabled = false;
                }
            }
            gameObject.SetActive(false);
        }
    }

    public void SetOverview(bool _inOverview)
    {
        InOverview = _inOverview;

        //If player selects level preview it will show all buildings on the map
        //If not only unlocked buildings will show
        if (level.levelBuilding != null && level.extraBuildings.Length > 0)
        {
            // Extra buildings show their outline only while in overview and when the main building
            // is unlocked; otherwise they are hidden from selection.
            if (InOverview && level.levelBuilding.GetComponent<LevelSelection>().isUnlocked == true)
            {
                foreach (GameObject building in level.extraBuildings)
                {
                    building.GetComponent<Outline>().enabled = true;
                    building.GetComponent<LevelSelection>().InOverview = true;
                }
            }
            else
            {
                foreach (GameObject building in level.extraBuildings)
                {
                    building.GetComponent<Outline>().enabled = false;
                }
            }
        }

    }

    private void OnMouseDown()
    {
        //Select level

        //Check if show level preview is active and player is pointing over the UI
        //Otherwise the UI will not respond properly since behind the UI the 3D game is running.
        if (EventSystem.current == null) return;
        if (!InOverview) return;
        if (!isUnlocked) return;

        if (!EventSystem.current.IsPointerOverGameObject())
        {
            //If level is not a sidelevel
            if (Math.Truncate(LevelNumber) == LevelNumber)
            {
                //Get Level to play
                LevelManager.Instance.Selection((int)LevelNumber);

            }
            //If it is a side level get both main and sidelevel number
            else
            {
                string[] parsedFloat = new string[2];

                // The float is turned into text with the current culture, so the decimal separator
                // can be a comma or a point; both are handled before splitting into main and side
                // numbers.
                if (LevelNumber.ToString().Contains(","))
                {
                    parsedFloat = LevelNumber.ToString().Split(",");
                }
                else if (LevelNumber.ToString().Contains("."))
                {
                    parsedFloat = LevelNumber.ToString().Split(".");
                }

                //Play level
                LevelManager.Instance.Selection(int.Parse(parsedFloat[0]), int.Parse(parsedFloat[1]));
            }
        }
    }
}
