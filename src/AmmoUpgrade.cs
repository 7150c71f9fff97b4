/*
 * Holds one set of inspector-edited ammo modifiers: flat damage, speed, radius and cone increases,
 * slow, crit, bounce and damage-over-time values, plus the pool keys, effect timing and sound name
 * used for visuals. Unity serializes the private fields through SerializeField and the
 * Serializable attribute, so the values live inside whatever asset or component embeds this class.
 * The expression-bodied properties give other code read-only access, and nothing here changes a
 * value at runtime.
 */
using System;
using UnityEngine;

[Serializable]
public class AmmoUpgrade
{
    [Header("||Ammo||")]
    [Header("stats")]
    [SerializeField]
    private int damageIncrease;
    [SerializeField]
    private float speedIncrease;
    [SerializeField]
    private float explosionRadiusIncrease;
    [SerializeField]
    private float slowMultiplier = 1f;
    [SerializeField]
    private bool canSlowBoss;
    /// <summary>
    /// Range only bounds the inspector slider to 0–100, so the value reads as a percent chance.
    /// </summary>
    [Range(0f, 100f)]
    [SerializeField]
    private int critChance;
    [SerializeField]
    private float critDamageMultiplier = 2f;
    [SerializeField]
    private float coneRadiusIncrease;
    [Range(0f, 360f)]
    [SerializeField]
    private float coneAngleIncrease;
    [SerializeField]
    private int bounceAmount;
    [Space(10)]
    [SerializeField]
    private float dotTime;
    [SerializeField]
    private int dotDamage;
    /// <summary>
    /// Min(0) stops the inspector from accepting a negative delay.
    /// </summary>
    [Min(0)]
    [SerializeField]
    private float damageDelay;

    [Header("visuals")]
    [SerializeField]
    private string prefabKey = "";
    [SerializeField]
    private string impactEffectKey = "";
    [SerializeField]
    private bool groundedEffects;
    [SerializeField]
    private float impactEffectDuration = 2f;

    [Header("sound")]
    [SerializeField]
    private string impactSoundName = "";

    public string PrefabKey  => prefabKey;
    public string ImpactEffectKey => impactEffectKey; 
    public string ImpactSoundName => impactSoundName;
    public float DamageDelay => damageDelay;
    public int DamageIncrease => damageIncrease;
    public float ExplosionRadiusIncrease => explosionRadiusIncrease;
    public float SpeedIncrease => speedIncrease;
    public float SlowMultiplier => slowMultiplier;
    public bool CanSlowBoss => canSlowBoss;
    public int CritChance => critChance;
    public float CritDamageMultiplier => critDamageMultiplier;
    public bool GroundedEffects => groundedEffects; 
    public float ImpactEffectDuration => impactEffectDuration;
    public float ConeRadiusIncrease => coneRadiusIncrease;
    public float ConeAngleIncrease => coneAngleIncrease;
    public int BounceAmount => bounceAmount;
    public float DotTime => dotTime;
    public int DotDamage => dotDamage;
}
