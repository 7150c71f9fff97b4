/*
 * Drives the level-select screen. InitializeUI hands each main and side level to the
 * LevelSelection on its building. CheckLevelSelection fills the information and preview panels for
 * a chosen level, then waits for the Cinemachine state-driven camera to finish blending before it
 * shows the general panel. Button visibility is rebuilt on every selection from the saved
 * lastUnlockedLevel and the LevelManager's side-level list. The preview and leaderboard toggles
 * share one isActive flag, and Start must run before SetLevelPreview because it gathers the
 * preview Image slots.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System.Linq;

//Setting and updating the Level Manager UI
public class LevelManagerUI : MonoBehaviour
{
    /// <summary>
    /// Holds the Cinemachine state-driven camera, whose IsBlending flag decides when the general
    /// panel reappears.
    /// </summary>
    [SerializeField] private GameObject stateDrivenCamera;

    [Header("General UI")]
    [SerializeField] private GameObject generalPanel;
    [SerializeField] private GameObject nextBtn;
    [SerializeField] private GameObject previousBtn;
    [SerializeField] private GameObject lockedText;
    [SerializeField] private GameObject overviewUI;
    [SerializeField] private GameObject[] levelNumbers;



    [Header("Sidelevel UI")]
    [SerializeField] private GameObject backBtn;
    [SerializeField] private GameObject goToBtn;


    [Header("Level Information UI")]
    [SerializeField] private GameObject levelPreviewPanel;
    [SerializeField] private TextMeshProUGUI levelNumberText;
    [SerializeField] private TextMeshProUGUI levelNameText;
    [SerializeField] private TextMeshProUGUI difficultyText;
    [SerializeField] private TextMeshProUGUI scoreText;

    [Header("Level Preview UI")]
    [SerializeField] private Image levelPreviewImage;
    [SerializeField] private GameObject enemyPreviewList;
    /// <summary>
    /// Filled once in Start from the Image components under enemyPreviewList, in child order, and
    /// filled by index in SetLevelPreview.
    /// </summary>
    private Image[] enemyPreviewImages;

    [Header("Leaderboard UI")]
    [SerializeField] private GameObject leaderboardUI;
    /// <summary>
    /// One flag serves both SwitchLevelPreview and SwitchLeaderboard, so a toggle in one flips the
    /// state the other starts from.
    /// </summary>
    private bool isActive;

    /// <summary>
    /// The difficulty switch in SetLevelInformation reads indexes 0 to 3, so this needs at least
    /// four entries.
    /// </summary>
    [Header("Difficulty Colors (E, M, H, X)")]
    [Tooltip("Order: Easy, Medium, Hard, Extreme"), SerializeField]
    private Color[] colors;
    


    //Get all the UI elements for the enemyPrevies that are located in the enemyPreviewsList
    void Start()
    {
        enemyPreviewImages = enemyPreviewList.GetComponentsInChildren<Image>();
    }

    //Intialize the UI and level selection
    public void InitializeUI()
    {
        Level[] mainLevels = LevelManager.Instance.MainLevels;

        for (int m = 0; m < mainLevels.Length; m++)
        {
            // The active-level indicator goes on only for the main level whose array index equals
            // lastUnlockedLevel. SetLevel also sets the outlines on that level's extra buildings.
            mainLevels[m].levelBuilding.GetComponent<LevelSelection>().SetLevel(mainLevels[m], m == LevelDataManager.Instance.LevelSaveData.lastUnlockedLevel);
            // SetOverview has to follow SetLevel, because it reads the level and unlock state that
            // SetLevel just stored.
            mainLevels[m].levelBuilding.GetComponent<LevelSelection>().SetOverview(true);
        }

        Level[] sideLevels = LevelManager.Instance.SideLevels;

        for (int s = 0; s < sideLevels.Length; s++)
        {
            // Side levels are never flagged as the active level.
            sideLevels[s].levelBuilding.GetComponent<LevelSelection>().SetLevel(sideLevels[s], false);
            sideLevels[s].levelBuilding.GetComponent<LevelSelection>().SetOverview(true);
        }
    }

    //Update informtion and active level eveytime laevl selection changes
    public void CheckLevelSelection(Level level)
    {
        SetLevelInformation(level);
        SetLevelPreview(level);

        // Both panels are filled before the wait starts, so they are ready when the general panel
        // comes back at the end of the blend.
        StartCoroutine(WaitForCameraBlendingToLevel());

        //Wait untill state driven camera is changing to new camera and show level route after the camera is fully blended
    }

    public void SwitchOverviewUI()
    {
        overviewUI.SetActive(false);

        foreach (GameObject number in levelNumbers)
        {
            number.SetActive(false);
        }
    }

    private void SetLevelInformation(Level level)
    {
        // Each selection first resets the score and buttons to a main-level default, so nothing
        // carries over from the level shown before.
        scoreText.text = "0";

        lockedText.SetActive(false);
        previousBtn.SetActive(true);
        nextBtn.SetActive(true);
        backBtn.SetActive(false);
        goToBtn.SetActive(false);

        // A score above zero means the level has been played. Only then can a side level be
        // reached, found by matching mainLevelNumber in SideLevels.
        if (level.levelSaveItem.achievedScore > 0)
        {
            //If level already has score then show score
            scoreText.text = level.levelSaveItem.achievedScore.ToString();
            scoreText.enabled = true;

            //Check if level has a sidelevel then show go to button
            if (LevelManager.Instance.SideLevels.FirstOrDefault(item => item.mainLevelNumber == level.mainLevelNumber) != null)
            {
                goToBtn.SetActive(true);
            }
        }


        //Check if button needs to be disabled
        if (level.mainLevelNumber == 1)
        {
            previousBtn.SetActive(false);
        }

        //Check if level is unlocked, if not disable the next button
        if (level.mainLevelNumber == LevelDataManager.Instance.LevelSaveData.lastUnlockedLevel + 1)
        {
            // The level just past lastUnlockedLevel is the first locked one. For example, with
            // lastUnlockedLevel 4, selecting level 5 hides Next and shows the locked text, so
            // browsing stops there.
            nextBtn.SetActive(false);
            lockedText.SetActive(true);

        }

        // A non-zero sideLevelNumber marks a side level. This branch overrides the buttons set
        // above: Back replaces Previous and Next, and Go To is decided again.
        if (level.sideLevelNumber != 0)
        {
            //Check if it is a sidelevel
            levelNumberText.text = $"{level.mainLevelNumber}-{level.sideLevelNumber}";
            //Set buttons visibility
            nextBtn.SetActive(false);
            previousBtn.SetActive(false);
            backBtn.SetActive(true);

            // Go To leads to the next side level of the same main level. For level 3-1 it shows
            // only if 3-2 exists in SideLevels.
            if (LevelManager.Instance.SideLevels.FirstOrDefault(item => item.sideLevelNumber == level.sideLevelNumber + 1 && item.mainLevelNumber == level.mainLevelNumber) != null)
            {
                goToBtn.SetActive(true);
            }
            else
            {
                goToBtn.SetActive(false);
            }
        }
        else
        {
            //If it is not a sidelevel
            levelNumberText.text = $"{level.mainLevelNumber}";
        }

        levelNameText.text = level.levelName;
        difficultyText.text = level.difficulty.ToString();

        // A difficulty outside these four cases keeps the color the text already had.
        switch (level.difficulty)
        {
            case Level.Difficulties.Easy:
                difficultyText.color = colors[0];
                break;
            case Level.Difficulties.Medium:
                difficultyText.color = colors[1];
                break;
            case Level.Difficulties.Hard:
                difficultyText.color = colors[2];
                break;
            case Level.Difficulties.Extreme:
                difficultyText.color = colors[3];
                break;
        }

    }

    private void SetLevelPreview(Level level)
    {
        //Set level preview
        levelPreviewImage.sprite = level.LevelPreviewImage;

        //Reset the preview images
        foreach (Image enemy in enemyPreviewImages)
        {
            enemy.gameObject.SetActive(false);
        }

        //Set preview images used in level
        for (int e = 0; e < level.enemyPreviewImages.Length; e++)
        {
            // Filling stops when the level lists more enemy sprites than there are Image slots, or
            // when a slot is missing; the remaining sprites are not shown.
            if (e >= enemyPreviewImages.Length || enemyPreviewImages[e] == null) return;

            enemyPreviewImages[e].sprite = level.enemyPreviewImages[e];
            enemyPreviewImages[e].gameObject.SetActive(true);
        }

    }

    public void SwitchLevelPreview()
    {
        isActive = !isActive;

        levelPreviewPanel.SetActive(isActive);
        generalPanel.SetActive(!isActive);
    }

    public void SwitchLeaderboard()
    {
        isActive = !isActive;

        leaderboardUI.SetActive(isActive);
        generalPanel.SetActive(!isActive);
    }

    IEnumerator WaitForCameraBlendingToLevel()
    {
        // The short wait gives the state-driven camera time to start its blend, so the loop below
        // does not read IsBlending as false before the blend has begun.
        yield return new WaitForSeconds(0.1f);

        // Checked once per frame until the blend ends, and the camera component is fetched again
        // on each pass.
        while (stateDrivenCamera.GetComponent<Cinemachine.CinemachineStateDrivenCamera>().IsBlending)
        {
            yield return null;
        }
        generalPanel.SetActive(true);
    }
}
