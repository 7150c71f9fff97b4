/*
 * A mutable record for one damage-over-time application: type, priority, duration, tick interval
 * and running timer, damage per tick, pooled effect keys and live effect object.
 */
using System;
using UnityEngine;

[Serializable]
public class DotEffect
{
    public int Prio { get; set; }
    public DotType DotType { get; set; }
    public float DotTime { get; set; }
    public float DotIntervalTime { get; set; }
    public float CurrentIntervalTime { get; set; }
    public int DotDamage { get; set; }
    public string DotVFXKey { get; set; }
    public string DotImpactVFXKey { get; set; }
    public GameObject CurrentVFX { get; set; }
}

public enum DotType { DOT }
