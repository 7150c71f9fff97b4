/*
 * Draws a screen-edge marker that points at an enemy spawn point and shows the countdown to the
 * next wave. Each frame, Update decides visibility from SpawnManager's countdown. It then projects
 * the spawn point into a helper RectTransform, rotates the marker toward that point, and clamps
 * the marker inside inset screen borders. The marker fades and scales in through two Tweener
 * components when the current wave has spawn groups and the countdown is above 0 and at most
 * showTime. It fades out otherwise, or once the wave count reaches MaxWave. Clicking it while
 * visible resets the countdown through SpawnManager and grants currency scaled by the time that
 * remained.
 */
using System;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Serialization;

public class WaveIndicator : MonoBehaviour, IPointerEnterHandler, IPointerClickHandler, IPointerExitHandler
{
    [SerializeField] private Camera playerCamera;

    [SerializeField] private Transform playerUITransform;
    [SerializeField] private Transform skullIcon;
    [SerializeField] private TextMeshProUGUI time;
    [SerializeField] private int showTime = 10;

    [Header("Move settings")]
    [SerializeField] private int lerpSpeed = 2;
    [SerializeField] private int borderOffset = 200;
    [SerializeField] private int rightBorderOffset = 225;

    [Header("Target")]
    [SerializeField] private WaveSpawner waveSpawner;
    [SerializeField] private Transform spawnPointTransform;
    
    
    [Header("Hover effect")]
    [SerializeField] private GameObject skullOuterglow;
    [SerializeField] private GameObject skullEyesGlow;

    [Header("Optional")]
    [SerializeField] private GameObject tutorialInfo;

    private bool isHidden = false;
    /// <summary>
    /// This flag makes only the first click reverse the tutorial hint.
    /// </summary>
    private bool once = true;

    private Tweener tweenerFade;
    private Tweener tweenerScale;

    private CanvasGroup canvasGroup;
    
    private RectTransform targetRect;

    void Awake()
    {
        // The fade and scale tweeners are picked by their first animation type. Other tweeners are
        // ignored, and if several share a type, the last one wins.
        foreach (var tweener in GetComponents<Tweener>())
        {
            if (tweener.animationTypes[0] == UIAnimationTypes.Fade)
            {
                tweenerFade = tweener;
            }
            else if (tweener.animationTypes[0] == UIAnimationTypes.Scale)
            {
                tweenerScale = tweener;
            }
        }
        
        canvasGroup = GetComponent<CanvasGroup>();
        // This new sibling object holds the spawn point's screen position for the pointing and
        // clamping steps.
        targetRect = new GameObject().AddComponent<RectTransform>();
        targetRect.SetParent(transform.parent);
        targetRect.anchoredPosition = new Vector2(0.5f, 0.5f);
        targetRect.anchoredPosition3D = new Vector3(0.5f, 0.5f, 0.5f);

    }
    // Start is called before the first frame update
    void Start()
    {
        // isHidden starts false, so this first call really runs the hide path and sets it to true.
        HideWaveIndicator();
    }

    // Update is called once per frame
    void Update()
    {
        if (SpawnManager.Instance.CurrentWave >= SpawnManager.Instance.MaxWave)
        {
            HideWaveIndicator();
            return;
        }
        var countdown = SpawnManager.Instance.GetCurrentCountDown();
        // The wave number is cast to int to index the spawner's waves, and a wave with no groups
        // keeps the marker from showing.
        var hasUpComingSpawns = waveSpawner.Waves[(int)SpawnManager.Instance.CurrentWave].WaveGroups.Length != 0;

        
        // With showTime 10, a countdown of 7.2 shows the marker, while 12 or exactly 0 hides it.
        if (isHidden && hasUpComingSpawns && countdown <= showTime && countdown != 0)
        {
            ShowWaveIndicator();
        }
        else if (!isHidden)
        {
            if (countdown == 0 || countdown > showTime)
            {
                HideWaveIndicator();
            }
        }
        
        // The countdown is rounded up, so 7.2 seconds reads as 8.
        time.text = Mathf.CeilToInt(countdown).ToString();

        CalculateTargetPosition();
        PointTowardsTarget();
        MoveToTarget();
    }

    /******         Position Calculation         ******/
    #region

    private void CalculateTargetPosition()
    {
        var startPoint = playerCamera.WorldToViewportPoint(spawnPointTransform.position);

        // A point behind the camera has a negative z, so the whole viewport point is negated
        // before it is turned into screen pixels.
        Vector2 vec = playerCamera.ViewportToScreenPoint(startPoint.z >= 0 ? startPoint : startPoint * -1);

        targetRect.position = vec;
    }

    #endregion

    /******         Pointing Towards Target         ******/
    #region

    private void PointTowardsTarget()
    {
        // The Euler x and y of the look rotation are combined into a single z angle for the flat
        // UI marker.
        Vector2 diffVec = Quaternion.LookRotation(targetRect.position - this.transform.position).eulerAngles;

        float deg = diffVec.x - diffVec.y;

        if (diffVec.y < 180)
        {
            deg = diffVec.y - diffVec.x + 180;
        }

        // This keeps the angle between 0 and 360.
        if (deg < 0)
        {
            deg += 360;
        }

        this.transform.eulerAngles = new Vector3(0, 0, deg);
        // The skull child is reset to zero rotation so it stays upright while its parent turns.
        skullIcon.eulerAngles = new Vector3(0, 0, 0);
    }

    #endregion

    /******         Move To Target         ******/
    #region

    private void MoveToTarget()
    {
        // The borders are inset by offsets scaled with the UI's local scale, and the right edge
        // also subtracts rightBorderOffset. At scale 1 on a 1920-pixel-wide screen, that puts the
        // left border at 200 and the right border at 1920 - 425 = 1495.
        float borderLeft = (0 + borderOffset) * playerUITransform.localScale.x;
        float borderRight = Screen.width - (borderOffset + rightBorderOffset) * playerUITransform.localScale.x;
        float borderBottom = (0 + borderOffset) * playerUITransform.localScale.y;
        float borderTop = Screen.height - borderOffset * playerUITransform.localScale.y;

        float targetX = targetRect.position.x;
        float targetY = targetRect.position.y;

        var newPosition = new Vector2(
            Math.Clamp(targetX, borderLeft, borderRight),
            Math.Clamp(targetY, borderBottom, borderTop)
            );

        this.transform.position = newPosition;
    }

    #endregion
    
    
    
    public void OnPointerEnter(PointerEventData eventData)
    {
        skullOuterglow.SetActive(true);
        skullEyesGlow.SetActive(true);
    }
    public void OnPointerClick(PointerEventData eventData)
    {
        // No reward is given while the marker is fully transparent.
        if (canvasGroup.alpha == 0)
        {
            return;
        }
        var timePercentage = SpawnManager.Instance.GetAndResetCountdown() / showTime;
        // 100 times the share of showTime that remained is rounded up to a multiple of ten, e.g. a
        // share of 0.73 gives 80 currency.
        var currencyModifier = Mathf.CeilToInt((100 * timePercentage) / 10f) * 10;
        PlayerManager.Instance.CurrencyAmount += currencyModifier;
        
        if (tutorialInfo != null && once)
        {
            tutorialInfo.GetComponent<Tweener>().Reverse();
            once = false;
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        skullOuterglow.SetActive(false);
        skullEyesGlow.SetActive(false);
    }

    private void ShowWaveIndicator()
    {
        // This guard, and the one in HideWaveIndicator, keep the tweens from restarting every
        // frame.
        if (!isHidden)
        {
            return;
        }
        
        tweenerFade.HandleTween();
        tweenerScale.HandleTween();
        canvasGroup.blocksRaycasts = true;
        canvasGroup.interactable = true;
        
        isHidden = false;
        time.gameObject.SetActive(true);
        TutorialInfo.Instance.CheckTutorialPart(1);
    }

    public void HideWaveIndicator()
    {
        if (isHidden)
        {
            return;
        }
        
        // Only the fade is reversed here, and the scale tween is left as it is.
        tweenerFade.Reverse();
        canvasGroup.blocksRaycasts = false;
        canvasGroup.interactable = false;

        isHidden = true;
        time.gameObject.SetActive(false);
    }
}
