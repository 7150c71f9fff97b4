using System.Collections.Generic;
using System.Linq;
using TMPro;
using Unity.VisualScripting;
using UnityEngine;

/// <summary>
/// Shows the board for the current level. The key is looked up on each enable and cleared on
/// disable.
/// </summary>
public class Leaderboard : MonoBehaviour
{
    [SerializeField] private List<TextMeshProUGUI> names;
    [SerializeField] private List<TextMeshProUGUI> scores;

    [SerializeField] private LeaderboardKey[] leaderboardKeys;
    public LeaderboardKey[] LeaderboardKeys { get { return leaderboardKeys; } }

    private string key;

    private void OnEnable()
    {
        // The rows are emptied first, so no row keeps an entry of a board shown before.
        for (int i = 0; i < names.Count; i++)
        {
            names[i].text = "";
            scores[i].text = "";
        }

        if (LevelManager.Instance.CurrentSidelevel == 0)
        {
            key = leaderboardKeys.ToList().Find(item => item.levelNumber == LevelManager.Instance.CurrentLevel)?.leaderboardKey;
        }
        else
        {
            // A sidelevel becomes the tenths digit, e.g. level 3 sidelevel 2 gives 3.2, matched by
            // exact float equality against levelNumber.
            float completeLevelnumber = LevelManager.Instance.CurrentLevel + LevelManager.Instance.CurrentSidelevel / 10f;
            key = leaderboardKeys.ToList().Find(item => item.levelNumber == completeLevelnumber)?.leaderboardKey;
        }


        // With no matching key, the rows stay empty.
        if (key != null)
        {
            GetLeaderboard();
        }
    }

    private void OnDisable()
    {
        key = null;
    }

    public void GetLeaderboard()
    {
        Dan.Main.LeaderboardCreator.GetLeaderboard(key, msg =>
        {
            // Fills only as many rows as both lists allow; rows beyond the result keep their text,
            // emptied in OnEnable.
            int mincount = msg.Length < names.Count ? msg.Length : names.Count;
            for (int i = 0; i < mincount; i++)
            {
                names[i].text = msg[i].Username;
                scores[i].text = msg[i].Score.ToString();
            }
        });
    }

    /// <summary>
    /// Needs key to be set, so call it only while enabled on a level with a board. The board is
    /// reloaded after the upload.
    /// </summary>
    public void SetLeaderboardEntry(string username, int score)
    {
        Dan.Main.LeaderboardCreator.UploadNewEntry(key, username, score, msg =>
        {
            GetLeaderboard();
        });
    }
}

[System.Serializable]
public class LeaderboardKey
{
    public float levelNumber;
    public string leaderboardKey;
}
