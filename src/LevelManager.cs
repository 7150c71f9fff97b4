using UnityEngine;
using UnityEngine.Playables;
using System.Linq;

/// <summary>
/// Level-select scene controller that tracks the selected main and side level, drives the overview
/// cameras and loads the chosen scene.
/// </summary>
public class LevelManager : MonoBehaviour
{
    [Header("General")]
    [SerializeField] private GameObject stateDrivenCam; // State-driven cam for changing between different overview cams
    [SerializeField] private PlayableDirector beginCutscene;
    [SerializeField] private Level[] mainLevels; // Level class holds all info for a Level, used for selection
    [SerializeField] private Level[] sideLevels; // Same as above

    // Other scripts
    private CamSwitcher camSwitcher;
    private LevelManagerUI levelManagerUI; // Script responsible for level selection UI
    private int currentLevel; // Current selected level
    private int currentSidelevel; // Current selected sidelevel

    public static LevelManager Instance;

    // Property accessors
    public Level[] MainLevels { get => mainLevels; }
    /// <summary>
    /// Level numbers start at 1, so the MainLevels index is currentLevel - 1; a value of 0 in
    /// currentSidelevel means a main level is selected.
    /// </summary>
    public int CurrentLevel { get => currentLevel; private set => currentLevel = value; }
    public Level[] SideLevels { get => sideLevels; }
    public int CurrentSidelevel { get => currentSidelevel; set => currentSidelevel = value; }

    public void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else
        {
            Destroy(gameObject);
        }
    }

    private void Start()
    {
        // Initialize the script and fetch the cameraswitcher and UI script
        camSwitcher = stateDrivenCam.GetComponent<CamSwitcher>();
        levelManagerUI = GetComponent<LevelManagerUI>();
        SetLevels();

        // Initialize the UI with all the required data
        levelManagerUI.InitializeUI();
        // Make the script aware if this is the first time level selection is loaded
        CheckForFirstTimePlaying();
    }

    /// <summary>
    /// Unity calls this on every scene load, so level data and outlines are refreshed when
    /// returning to this object's scene.
    /// </summary>
    private void OnLevelWasLoaded(int level)
    {
        levelManagerUI = GetComponent<LevelManagerUI>();
        SetLevels();
        CheckForFirstTimePlaying();
    }

    public void SetLevels()
    {
        // Set leveldata for every level
        for (int i = 0; i < LevelDataManager.Instance.LevelSaveData.levelSaveItems.Length; i++)
        {
            MainLevels[i].levelSaveItem = LevelDataManager.Instance.LevelSaveData.levelSaveItems[i];
        }
        // Same as above
        for (int i = 0; i < LevelDataManager.Instance.LevelSaveData.sidelevelSaveItems.Length; i++)
        {
            SideLevels[i].levelSaveItem = LevelDataManager.Instance.LevelSaveData.sidelevelSaveItems[i];
        }
    }

    private void CheckForFirstTimePlaying()
    {
        // Enable the outline of what levels are accessible
        EnableOutline();
    }

    public void Selection(int levelNumber)
    {
        currentLevel = levelNumber;
        currentSidelevel = 0;
        SwitchToSelection(MainLevels[currentLevel-1], true);
    }

    public void Selection(int levelNumber, int sidelevelNumber)
    {
        currentLevel = levelNumber;
        currentSidelevel = sidelevelNumber;
        // SingleOrDefault returns null when nothing matches and throws if two side levels share
        // the same numbers.
        Level level = SideLevels.SingleOrDefault(item => item.mainLevelNumber == levelNumber && item.sideLevelNumber == sidelevelNumber);
        SwitchToSelection(level, false);
    }

    public void ButtonSelection(bool isNext)
    {
        if (isNext)
        {
            // No bounds check here: moving past the first or last level makes the MainLevels index
            // invalid.
            currentLevel++;
        }
        else
        {
            currentLevel--;
        }
            

        SwitchToSelection(MainLevels[currentLevel - 1], true);
    }

    public void SideLevelButtonSelection(bool isNext)
    {
        if (isNext)
        {
            currentSidelevel++;
        }
        else
        {
            currentSidelevel--;
        }

        // A side-level number of 0 goes back to the main level instead of using the lookup result.
        Level level = SideLevels.SingleOrDefault(item => item.mainLevelNumber == currentLevel && item.sideLevelNumber == currentSidelevel);

        if (currentSidelevel == 0)
        {
            SwitchToSelection(MainLevels[currentLevel - 1], true);
        }
        else
        {
            SwitchToSelection(level, false);
        }
    }

    private void SwitchToSelection(Level level, bool isMainLevel)
    {
        if (isMainLevel)
        {
            // Camera index 0 is the overview, used by OverviewSelection, so main levels start at
            // 1.
            camSwitcher.SwitchCam(currentLevel);
        }
        else
        {
            camSwitcher.SwitchCam(currentLevel, currentSidelevel);
        }
        DisableOutline();   // Loops through all buildings that have an outline and disables it
        levelManagerUI.CheckLevelSelection(level); // Update the UI
        levelManagerUI.SwitchOverviewUI();
    }

    public void OverviewSelection()
    {
        camSwitcher.SwitchCam(0);
        EnableOutline();
    }

    public void DisableOutline() // Function to disable all outlines
    {
        // Loop through all levelbuildings in the scene
        foreach (Level level in MainLevels.Concat(SideLevels))
        {
            level.levelBuilding.GetComponent<Outline>().enabled = false; // Disable the outline
            // GetComponent is called for every building, so each level building needs both Outline
            // and LevelSelection components.
            level.levelBuilding.GetComponent<LevelSelection>().SetOverview(false); // This script also changes the scale of the stone platforms below the buildings, disable that

            // If the level has an active level indicator, disable it
            if (level.levelBuilding.GetComponent<LevelSelection>().ActiveLevelIndicator != null)
            {
                level.levelBuilding.GetComponent<LevelSelection>().ActiveLevelIndicator.SetActive(false);
            }

            // Some maps have more than one clickable building (so more than one outline to disable)
            if (level.extraBuildings.Length != 0)
            {
                // In the Level class, there's a property for gameobjects that are extra clickable buildings (extraBuildings)
                foreach (var building in level.extraBuildings) // Loop through said gameobject array
                {
                    // Disable the outline, same as above
                    building.GetComponent<Outline>().enabled = false;
                    building.GetComponent<LevelSelection>().SetOverview(false);
                }
            }
        }
    }

    /// <summary>
    /// Outlines are turned back on through InitializeUI, not by undoing DisableOutline directly.
    /// </summary>
    public void EnableOutline()
    {
        levelManagerUI.InitializeUI();
    }

    // Loads the scene if you press the play button
    public void LoadScene()
    {
        // Scene names must match "Level N" and "Level N-M" exactly.
        if (currentSidelevel == 0)
        {
            GetComponent<SceneLoader>().LoadSceneByName("Level " + currentLevel);
        }
        else
        {
            GetComponent<SceneLoader>().LoadSceneByName("Level " + currentLevel + "-" + currentSidelevel);
        }
    }
}
