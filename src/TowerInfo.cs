/*
 * Holds one tower's Inspector-set data: the prefab key in the object pooler, the fire sound name,
 * and what the UI shows (target types, name, description and icon). Every property exposes its
 * field with both a getter and a setter.
 */
using UnityEngine;

[System.Serializable]
public class TowerInfo
{
    [Header("spawning")]
    [SerializeField] string prefabKey;

    [Header("sound")]
    [SerializeField] string fireSoundName;

    [Header("UI info")]
    [SerializeField] TargetType.TargetTypeName[] targetTypes;
    [SerializeField] string towerName;
    /// <summary>
    /// Shown in the Inspector as a four-line text box.
    /// </summary>
    [TextArea(4, 4)]
    [SerializeField] string towerDescription = "";
    [SerializeField] Sprite towerImage;//Tower Icon

    /// <summary>
    /// Gets the key of the prefab in the objectpooler
    /// </summary>
    public string PrefabKey { get => prefabKey; set => prefabKey = value; }
    public string FireSoundName { get => fireSoundName; set => fireSoundName = value; }

    public TargetType.TargetTypeName[] TargetTypes { get => targetTypes; set => targetTypes = value; }
    public string TowerName { get => towerName; set => towerName = value; }
    public Sprite TowerImage { get => towerImage; set => towerImage = value; }
    public string TowerDescription { get => towerDescription; set => towerDescription = value; }
}
