/*
 * Shows a level's result: a positive score marks it completed and records it with
 * LevelDataManager, as a side level when the scene name contains a hyphen, while zero or less
 * marks it failed; the exit panel then opens.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;
using System.Linq;

public class LevelScoreManager : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI levelStatusText;
    [SerializeField] private TextMeshProUGUI scoreText;
    [SerializeField] private GameObject exitPanel;

    public void EndLevel(int score)
    {
        if (score > 0)
        {
            // The level number comes from LevelManager.Instance, which must be set when this runs.
            levelStatusText.text = "Level " + LevelManager.Instance.CurrentLevel + " Completed";

            if (SceneManager.GetActiveScene().name.Contains("-"))
            {
                LevelDataManager.Instance.SideLevelComplete(score);
            }
            else
            {
                LevelDataManager.Instance.LevelComplete(score);
            }
        }
        else
        {
            levelStatusText.text = "Level " + LevelManager.Instance.CurrentLevel + " Failed";
        }

        scoreText.text = "Score: " + score;
        exitPanel.SetActive(true);
    }
}
