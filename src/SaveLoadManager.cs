using System.IO;
using UnityEngine;

/// <summary>
/// Kept across scenes; writes the campaign progress as JSON under the persistent data path and
/// reads it back, falling back to a copy of the default progress when no save exists.
/// </summary>
public class SaveLoadManager : MonoBehaviour
{
    [SerializeField] private string fileName = "LevelSaveData.json";
    [SerializeField] private LevelSaveData defaultSaveData; // Progress of a new game: level 1 unlocked.

    public static SaveLoadManager Instance { get; private set; }

    private string FilePath => Path.Combine(Application.persistentDataPath, fileName);

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else
        {
            Destroy(gameObject);
            return;
        }

        DontDestroyOnLoad(gameObject);
    }

    public void Save(LevelSaveData data)
    {
        File.WriteAllText(FilePath, JsonUtility.ToJson(data));
    }

    public LevelSaveData Load()
    {
        if (!File.Exists(FilePath))
        {
            return GetDefaultSaveData();
        }

        return JsonUtility.FromJson<LevelSaveData>(File.ReadAllText(FilePath));
    }

    /// <summary>
    /// Overwrites the saved progress with the default one; PlayerPrefs (settings, achievements)
    /// are wiped only when asked.
    /// </summary>
    public void Reset(bool deletePlayerPrefs)
    {
        if (deletePlayerPrefs)
        {
            PlayerPrefs.DeleteAll();
        }

        LevelSaveData data = GetDefaultSaveData();
        Save(data);
        LevelDataManager.Instance.LevelSaveData = data;
    }

    // A JSON round trip gives a deep copy, so the default progress itself is never changed.
    private LevelSaveData GetDefaultSaveData()
    {
        return JsonUtility.FromJson<LevelSaveData>(JsonUtility.ToJson(defaultSaveData));
    }
}
