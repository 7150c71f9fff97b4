/*
 * Each frame, the HUD reads life and currency from PlayerManager and the wave from SpawnManager,
 * compares them with the values it last displayed, and rewrites a text only when that value has
 * changed. A wave change also replays the wave-number tweens and can advance the tutorial.
 */
using TMPro;
using Unity.VisualScripting;
using UnityEngine;

/// <summary>
/// Class used to render resources in hud
/// </summary>
public class ResourceHUD : MonoBehaviour
{
    [SerializeField]
    private TextMeshProUGUI lifeText;

    [SerializeField]
    private TextMeshProUGUI currencyText;

    [SerializeField]
    private TextMeshProUGUI WaveText;

    private PlayerManager playerManager;
    private SpawnManager spawnManager;

    /// <summary>
    /// Starting at -1 forces the first Update to write the text, unless the real value is also -1.
    /// </summary>
    private int lastLifeValue = -1;
    
    private int lastCurrencyAmount = -1;

    private float lastWaveValue = -1;

    private void Start()
    {
        playerManager = PlayerManager.Instance;

        spawnManager = SpawnManager.Instance;
    }
    
    private void Update()
    {
        if (lastLifeValue != playerManager.LifeAmount)
        {
            lastLifeValue = playerManager.LifeAmount;
            // Number will be negative, if player deletes somehow every tower and the last enemy manages to walk through
            if (lastLifeValue < 0)
            {
                lifeText.text = "0";
            }
            else
            {
                lifeText.text = lastLifeValue.ToString();
            }
        }

        if(lastCurrencyAmount != playerManager.CurrencyAmount)
        {
            lastCurrencyAmount = playerManager.CurrencyAmount;
            currencyText.text = lastCurrencyAmount.ToString();
        }
        
        if (lastWaveValue != spawnManager.CurrentWave)
        {
            lastWaveValue = spawnManager.CurrentWave;
            WaveText.text = $"{lastWaveValue}/{spawnManager.MaxWave}";

            // Tweeners are looked up again on each wave change, and only those with more than two
            // animation types are played.
            Tweener[] tweenObjects = GetComponentsInChildren<Tweener>();

            foreach (Tweener tween in tweenObjects)
            {
                if (tween.animationTypes.Length > 2) // Animating wave num
                {
                    tween.HandleTween();
                }
            }

            // Because the wave is cached, tutorial part 2 is checked once, when the wave first
            // becomes 1.
            if (lastWaveValue == 1) // First wave started
            {
                TutorialInfo.Instance.CheckTutorialPart(2);
            }
        }
    }
}
