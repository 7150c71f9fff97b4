/*
 * Runs LeanTween animations on a RectTransform from inspector settings. In sequential mode, one
 * entry of animationTypes plays at a time, and each tween's completion calls NextAni, which
 * advances currentAni and calls HandleTween again until the last entry raises onCompleteEvent. In
 * all-at-once mode, every entry starts together and each tween's completion raises
 * onCompleteEvent, so it fires once per entry. Disable and Reverse swap all start and end values,
 * replay, and swap them back on completion. Disable also deactivates the object.
 */
using UnityEngine;
using UnityEngine.Events;

public class Tweener : MonoBehaviour
{
    #region Variables    

    [Header("General")]
    public RectTransform objectToAnimate;
    /// <summary>
    /// Array order is the play order in sequential mode.
    /// </summary>
    public UIAnimationTypes[] animationTypes;
    public LeanTweenType easeType;
    public bool CancelMoveOnStart;

    [Header("Time")]
    public float duration;
    public float delay;

    [Header("Fading")]
    public bool startOffsetFade;
    [Range(0f,1f)]
    public float startFade;
    [Range(0f,1f)]
    public float endFade;

    [Header("Positioning")]
    public bool startOffsetPos;
    public Vector3 startPos;
    public Vector3 endPos;

    [Header("Scaling")]
    public bool startOffsetScale;
    public Vector3 startScale;
    public Vector3 endScale;

    [Header("Rotationing")]
    public bool startOffsetRot;
    public Vector3 startRot;
    public Vector3 endRot;

    [Header("Optional")]
    public bool showOnEnable;
    public bool pingpong;
    public bool allAnimationsAtOnce;
    public bool delayOnlyAtStart;
    public AnimationCurve customEaseCurve;
    public UnityEvent onCompleteEvent;

    private LTDescr _tweenObject;
    /// <summary>
    /// Index into animationTypes of the entry now playing in sequential mode.
    /// </summary>
    private int currentAni;
    private bool delayOnce;

    #endregion

    #region General Methods

    public void OnEnable()
    {
        // Resetting here makes each re-enable restart the sequence from the first entry and allow
        // the start-only delay again.
        currentAni = 0;
        delayOnce = true;
        if(showOnEnable == true)
        {
            Show();
        }
    }
    
    public void Show()
    {
        HandleTween();
    }

    #endregion

    #region Optional Methods

    public void HandleTween()
    {
        // Falls back to this object's own RectTransform.
        if(objectToAnimate == null)
        {
            objectToAnimate = gameObject.GetComponent<RectTransform>();
        }        

        if (allAnimationsAtOnce)
        {
            foreach (UIAnimationTypes aniType in animationTypes)
            {
                switch (aniType)
                {
                    case UIAnimationTypes.Move:
                        Move();
                        break;

                    case UIAnimationTypes.Fade:
                        Fade();
                        break;

                    case UIAnimationTypes.Scale:
                        Scale(true,true,true);
                        break;
                    case UIAnimationTypes.ScaleX:
                        Scale(true, false, false);
                        break;
                    case UIAnimationTypes.ScaleY:
                        Scale(false, true, false);
                        break;

                    case UIAnimationTypes.RotateZ:
                        Rotate(false, false, true);
                        break;
                }

                // Each tween is configured right after it is created, because _tweenObject is
                // replaced by the next entry's tween. This branch always applies the delay.
                _tweenObject.setDelay(delay);
                _tweenObject.setEase(easeType);
                if (pingpong == true) { _tweenObject.setLoopPingPong(); }
                // Tweens that ignore time scale keep running while Time.timeScale is 0.
                _tweenObject.setIgnoreTimeScale(true);
            }
        }

        else
        {
            // Needs a non-empty animationTypes array and currentAni inside its bounds.
            switch (animationTypes[currentAni])
            {
                case UIAnimationTypes.Move:
                    Move();
                    break;

                case UIAnimationTypes.Fade:
                    Fade();
                    break;

                case UIAnimationTypes.Scale:
                    Scale(true, true, true);
                    break;
                case UIAnimationTypes.ScaleX:
                    Scale(true, false, false);
                    break;
                case UIAnimationTypes.ScaleY:
                    Scale(false, true, false);
                    break;

                case UIAnimationTypes.RotateZ:
                    Rotate(false, false, true);
                    break;
            }

            // With delayOnlyAtStart, the delay is applied only while delayOnce is set, which
            // OnEnable does, and it is cleared after use.
            if (delayOnlyAtStart && delayOnce)
            {
                delayOnce = false;
                _tweenObject.setDelay(delay);
            }
            else if (!delayOnlyAtStart)
            {
                _tweenObject.setDelay(delay);
            }


            // Choosing animationCurve as the ease type makes the tween use customEaseCurve.
            if (easeType == LeanTweenType.animationCurve)
            {
                _tweenObject.setEase(customEaseCurve);
            }
            else
            {
                _tweenObject.setEase(easeType);
            }

            if (pingpong == true) { _tweenObject.setLoopPingPong(); }
            _tweenObject.setIgnoreTimeScale(true);
        }
        
    }
    #endregion

    #region Animations

    public void Move()
    {
        // The position is always snapped to startPos. startOffsetPos is not checked.
        objectToAnimate.anchoredPosition = startPos;

        if(CancelMoveOnStart)
        {
            // Cancels every tween on the object, including tweens started moments earlier for
            // previous entries in all-at-once mode.
            LeanTween.cancel(objectToAnimate);
        }    

        _tweenObject = LeanTween.move(objectToAnimate, endPos, duration).setOnComplete(()=> { NextAni(); });
    }

    public void Fade()
    {
        // The CanvasGroup is added to objectToAnimate, where the fade reads it.
        if(objectToAnimate.gameObject.GetComponent<CanvasGroup>() == null)
        {
            objectToAnimate.gameObject.AddComponent<CanvasGroup>();
        }

        if (startOffsetFade == true)
        {
            objectToAnimate.GetComponent<CanvasGroup>().alpha = startFade;
        }

        
        _tweenObject = LeanTween.alphaCanvas(objectToAnimate.GetComponent<CanvasGroup>(), endFade, duration).setOnComplete(()=> { NextAni(); });
    }

    public void Scale(bool x, bool y, bool z)
    {
        if (startOffsetScale == true)
        {
            objectToAnimate.localScale = startScale;
        }

        

        // Full scale uses the whole endScale vector. X-only uses endScale.x and Y-only uses
        // endScale.y.
        if (x && y && z)
        {
            _tweenObject = LeanTween.scale(objectToAnimate, endScale, duration).setOnComplete(() => { NextAni(); });
            return;
        }

        if (x && !y)
        {
            _tweenObject = LeanTween.scaleX(objectToAnimate.gameObject, endScale.x, duration).setOnComplete(() => { NextAni(); });
            return;
        }

        if (!x && y)
        {
            _tweenObject = LeanTween.scaleY(objectToAnimate.gameObject, endScale.y, duration).setOnComplete(() => { NextAni(); });
        }

       
    }

    public void Rotate(bool x, bool y, bool z)
    {
        if (startOffsetRot == true)
        {
            objectToAnimate.localRotation = Quaternion.Euler(startRot.x, startRot.y, startRot.z);
        }

        

        // Only Z rotation is tweened, but startRot sets all three axes when startOffsetRot is
        // true.
        if (!x && !y && z)
        {
            _tweenObject = LeanTween.rotateZ(objectToAnimate.gameObject, endRot.z, duration).setOnComplete(() => { NextAni(); });
        }
    }
    #endregion

    private void NextAni()
    {
        // Example with three entries: completions at indices 0 and 1 advance the sequence, and
        // completion at index 2 raises onCompleteEvent.
        if (currentAni < animationTypes.Length - 1 && !allAnimationsAtOnce)
        {
            currentAni++;

            HandleTween();
        }
        else
        {
            onCompleteEvent?.Invoke();
        }
    }

    private void SwapDirection()
    {
        // Swapping every pair means two calls restore the original values.
        float   swapfade    = startFade;
        startFade = endFade;
        endFade = swapfade;

        Vector3 swapPos = startPos;
        startPos = endPos;
        endPos = swapPos;

        Vector3 swapScale = startScale;
        startScale = endScale;
        endScale = swapScale;

        Vector3 swapRot = startRot;
        startRot = endRot;
        endRot = swapRot;
    }

    public void Disable()
    {
        SwapDirection();
        HandleTween();
        // This replaces the NextAni callback, so the sequence stops after the current entry and
        // onCompleteEvent is not raised. Values are swapped back before deactivation so the next
        // show plays forward.
        _tweenObject.setOnComplete(() => 
        {
            SwapDirection();            
            gameObject.SetActive(false); 
        });        
    }

    public void Reverse()
    {
        SwapDirection();
        HandleTween();
        // Same as Disable, but the object stays active.
        _tweenObject.setOnComplete(() =>
        {
            SwapDirection();
        });
    }
}

/// <summary>
/// Types that HandleTween dispatches. RotateZ turns only around Z.
/// </summary>
public enum UIAnimationTypes
{
    Move,
    Fade,
    Scale,
    ScaleX,
    ScaleY,
    RotateZ
}
