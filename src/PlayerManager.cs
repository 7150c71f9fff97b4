/*
 * Keeps one PlayerManager as Instance and, on Awake, fills lives and currency from the serialized
 * start values, 20 and 500 unless set in the Inspector.
 */
using UnityEngine;

/// <summary>
/// Holds the player's lives and currency for the current level.
/// </summary>
public class PlayerManager : MonoBehaviour
{
    [SerializeField] private int startLifeAmount = 20;
    [SerializeField] private int startCurrencyAmount = 500;

    public int LifeAmount { get; set; }
    /// <summary>
    /// Set freely from outside, such as Enemy adding its reward on a kill.
    /// </summary>
    public int CurrencyAmount { get; set; }
    public int StartLifeAmount => startLifeAmount;

    public static PlayerManager Instance { get; private set; }

    private void Awake()
    {
        if (Instance == null) Instance = this;
        else Destroy(this);

        LifeAmount = startLifeAmount;
        CurrencyAmount = startCurrencyAmount;
    }
}
