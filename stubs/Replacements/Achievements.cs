// Replacement for the achievement system package: AchievementManager keeps unlocks and progress in PlayerPrefs, AchievenmentListIngame lists them in a window.
using System.Collections.Generic;
using System.Text;
using TMPro;
using UnityEngine;

[System.Serializable]
public class Achievement
{
    public string key;
    public string title;
    public float progressGoal;
}

public class AchievementManager : MonoBehaviour
{
    public static AchievementManager instance;

    [SerializeField] private List<Achievement> achievements = new List<Achievement>();
    internal List<Achievement> Achievements { get { return achievements; } }

    private void Awake()
    {
        if (instance != null && instance != this)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    internal bool IsUnlocked(string key) => PlayerPrefs.GetInt("Achievement_" + key + "_Unlocked") == 1;
    internal float GetProgress(string key) => PlayerPrefs.GetFloat("Achievement_" + key + "_Progress");

    public void Unlock(string key)
    {
        if (achievements.Exists(a => a.key == key) && !IsUnlocked(key))
        {
            PlayerPrefs.SetInt("Achievement_" + key + "_Unlocked", 1);
            PlayerPrefs.Save();
        }
    }

    public void AddAchievementProgress(string key, float amount)
    {
        Achievement achievement = achievements.Find(a => a.key == key);
        if (achievement == null || achievement.progressGoal <= 0f || IsUnlocked(key)) return;
        float progress = Mathf.Min(GetProgress(key) + amount, achievement.progressGoal);
        PlayerPrefs.SetFloat("Achievement_" + key + "_Progress", progress);
        if (progress >= achievement.progressGoal) Unlock(key);
        else PlayerPrefs.Save();
    }
}

public class AchievenmentListIngame : MonoBehaviour
{
    [SerializeField] private GameObject window;
    [SerializeField] private TMP_Text listText;

    private void Awake()
    {
        window.SetActive(false);
        enabled = false;
    }

    private void Update()
    {
        StringBuilder text = new StringBuilder();
        AchievementManager manager = GetComponent<AchievementManager>();
        foreach (Achievement a in manager.Achievements)
        {
            string state = manager.IsUnlocked(a.key) ? "unlocked" : a.progressGoal > 0f ? manager.GetProgress(a.key) + "/" + a.progressGoal : "locked";
            text.AppendLine(a.title + ": " + state);
        }
        listText.text = text.ToString().TrimEnd();
    }

    public void OpenWindow()
    {
        window.SetActive(true);
        enabled = true;
        Update();
    }

    public void CloseWindow(bool instant)
    {
        window.SetActive(false);
        enabled = false;
    }
}
