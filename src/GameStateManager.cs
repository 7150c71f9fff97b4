/*
 * Detects the end of a level and drives the end screens, the score count-up and the leaderboard
 * panel. Update polls the player's lives and calls GameOver once they reach zero, while
 * LevelCompleted is called from outside. Both set gameEnded, disable player input, tween the
 * resource and shop UI and freeze time with Time.timeScale 0, so the score animation runs on real
 * time. The leaderboard toggle and score submit read totalScore, which only LevelCompleted sets.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;

public class GameStateManager : MonoBehaviour
{
    [SerializeField] private GameObject GameDoneUI;
    [SerializeField] private GameObject GameCompletedUI;
    [SerializeField] private GameObject GameOverUI;

    [Header("Text")]
    [SerializeField] private TextMeshProUGUI totalScoreText;
    [SerializeField] private TextMeshProUGUI healthText;
    [SerializeField] private TextMeshProUGUI currencyText;
    [SerializeField] private GameObject newLevelText;

    [Header("Leaderboard UI")]
    [SerializeField] private GameObject leaderboard;
    [SerializeField] private TextMeshProUGUI leaderboardScoreText;
    [SerializeField] private TMP_InputField leaderboardInputName;
    [SerializeField] private GameObject leaderboardSubmitBtn;

    public UnityEvent<string, int> submitScoreEvent;

    [Header("Other UI")]
    [SerializeField] private GameObject resourceUI;
    [SerializeField] private GameObject shopUI;
    [SerializeField] private GameObject waveIndicatorsUI;

    private bool gameEnded = false;
    public bool GameEnded { get { return gameEnded; } }

    private bool leaderboardActive = false;
    private int totalScore;
    private int healthScore;
    private int currencyScore;
    private Image[] gameCompleteImages;

    #region Singleton

    public static GameStateManager Instance { get; private set; }

    private void Awake()
    {
        // A duplicate destroys only this component, not its GameObject.
        if (Instance == null) Instance = this;
        else Destroy(this);
    }

    #endregion

    private void Start()
    {
        gameCompleteImages = GameCompletedUI.GetComponentsInChildren<Image>();
    }

    private void Update()
    {
        // gameEnded makes GameOver run once; PlayerManager.Instance must exist before the first
        // frame.
        if (PlayerManager.Instance.LifeAmount <= 0 && !gameEnded)
        {
            GameOver();
        }
    }

    public void LevelCompleted()
    {
        gameEnded = true;
        GameCompletedUI.SetActive(true);
        PlayerInteractionController.InputEnabled = false;

        resourceUI.GetComponent<Tweener>().HandleTween();
        shopUI.GetComponent<Tweener>().HandleTween();

        // Each life is worth 100 points and every 5 currency 1 point, with integer division: 4
        // lives and 1234 currency give 400 + 246 = 646.
        totalScore = ((PlayerManager.Instance.LifeAmount * 100) + (PlayerManager.Instance.CurrencyAmount / 5));
        healthScore = (PlayerManager.Instance.LifeAmount * 100);
        currencyScore = (PlayerManager.Instance.CurrencyAmount / 5);

        // A hyphen in the scene name marks a side level, matching the "Level X-Y" names
        // LevelManager loads; only the main-level path returns a flag, which shows or hides
        // newLevelText.
        if (SceneManager.GetActiveScene().name.Contains("-"))
        {
            LevelDataManager.Instance.SideLevelComplete(totalScore);
        }
        else
        {
            var newLevel = LevelDataManager.Instance.LevelComplete(totalScore);
            newLevelText.SetActive(newLevel);
        }

        healthText.text = "Health remaining: " + PlayerManager.Instance.LifeAmount;
        currencyText.text = "Currency remaining: " + PlayerManager.Instance.CurrencyAmount;

        Time.timeScale = 0f;

        // The first count runs from 0 to healthScore over 2 seconds starting 4.5 seconds in, the
        // second from healthScore to the total over 2 seconds starting 9 seconds in; both write
        // the same text.
        StartCoroutine(CountUpScore(0f, healthScore, 2f, 4.5f));
        StartCoroutine(CountUpScore(healthScore, (currencyScore + healthScore), 2f, 9f));

        //Achievements
        if(PlayerManager.Instance.LifeAmount <= 3)
        {
            // The checks are independent, so finishing with 1 life unlocks both 3Hearts and
            // 1Heart.
            AchievementManager.instance.Unlock("3Hearts");
        }
        if (PlayerManager.Instance.LifeAmount <= 1)
        {
            AchievementManager.instance.Unlock("1Heart");
        }
        if (PlayerManager.Instance.LifeAmount == PlayerManager.Instance.StartLifeAmount)
        {
            AchievementManager.instance.Unlock("AllHearts");
        }
        if (PlayerManager.Instance.CurrencyAmount >= 3000)
        {
            AchievementManager.instance.Unlock("3000Currency");
        }
    }

    private void GameOver()
    {
        gameEnded = true;
        GameOverUI.SetActive(true);
        PlayerInteractionController.InputEnabled = false;

        resourceUI.GetComponent<Tweener>().HandleTween();
        shopUI.GetComponent<Tweener>().HandleTween();

        waveIndicatorsUI.SetActive(false);
        Time.timeScale = 0f;
    }

    private IEnumerator CountUpScore(float start, float end, float duration, float waitTime)
    {
        // A realtime wait, together with unscaledDeltaTime below, keeps this running while
        // timeScale is 0.
        yield return new WaitForSecondsRealtime(waitTime);

        float time = 0f;
        while(time <= duration)
        {
            // This adds the real frame time, unscaled because the time scale is 0 here; the last
            // value can pass 1 slightly before the loop exits.
            time += Time.unscaledDeltaTime;
            // Lerp clamps t to 1, so an overshoot still lands on end, and the cast truncates, so
            // 646.9 shows as 646.
            int value = (int)Mathf.Lerp(start, end, (time/duration));
            totalScoreText.text = "Total Score: " + value;
            yield return null;
        }
    }

    public void SwitchLeaderboard()
    {
        leaderboardActive = !leaderboardActive;
        if (leaderboardActive)
        {
            leaderboardScoreText.text = "Your Score: " + totalScore;
        }
        leaderboard.SetActive(leaderboardActive);
        // These images were collected once in Start; they are hidden while the leaderboard shows
        // and enabled again when it closes.
        foreach(Image img in gameCompleteImages)
        {
            img.enabled = !leaderboardActive;
        }
    }

    public void SubmitScore()
    {
        // Listeners receive the typed name and totalScore; hiding the button afterwards allows one
        // submission per panel.
        submitScoreEvent.Invoke(leaderboardInputName.text, totalScore);
        leaderboardScoreText.text = "Score Added";
        leaderboardSubmitBtn.SetActive(false);
    }
}
