/*
 * Picks a random eye set from the serialized array, calls its Blinking every frame until that set
 * reports JustBlinked, then waits a random 2.5 to 5 seconds before picking again. AbleToBlinkEyes
 * turns the whole cycle on after a 1.5 second delay or off at once, and switches each set's lights
 * to match.
 */
using System.Collections;
using UnityEngine;

public class EyeBlinkHandler : MonoBehaviour
{
    [SerializeField]
    private EyesBlinker[] eyesBlinkers;
    /// <summary>
    /// -1 means no set is being driven. Any other value indexes eyesBlinkers.
    /// </summary>
    private int eyesBlinkingIndex = -1;
    private bool ableToBlinkNextEyes = true, ableToBlinkEyes;
    private Coroutine blinkEyesAfterDelay;

    void Update()
    {
        if (!ableToBlinkEyes) return;
        if (ableToBlinkNextEyes && eyesBlinkingIndex == -1)
        {
            // The int overload excludes its upper bound, so indices 0 to 5 are picked and the
            // array needs at least six entries.
            eyesBlinkingIndex = Random.Range(0, 6);

            EyesBlinker newEyes = eyesBlinkers[eyesBlinkingIndex];
            // A set still in its five-second post-blink cooldown is rejected, so the next frame
            // picks again.
            eyesBlinkingIndex = newEyes.JustBlinked ? -1 : eyesBlinkingIndex;
            
        }

        if (eyesBlinkingIndex != -1)
        {
            EyesBlinker eyesBlinker = eyesBlinkers[eyesBlinkingIndex];
            eyesBlinker.Blinking();


            ableToBlinkNextEyes = false;

            if(eyesBlinker.JustBlinked)
            {
                eyesBlinkingIndex = -1;
                StartCoroutine(EyesBlinkCooldown());
                
            }


            
        }
    }

    IEnumerator EyesBlinkCooldown()
    {
        // The factor of 0.5 to 1 times 5 gives a wait between 2.5 and 5 seconds.
        yield return new WaitForSeconds(Random.Range(0.5f, 1f) * 5f);
        ableToBlinkNextEyes = true;
    }

    public void AbleToBlinkEyes(int state)
    {
        if (state == 1)
        {  
            blinkEyesAfterDelay = StartCoroutine(BlinkEyesAfterDelay());
        }

        if(state != 1)
        {
            // A pending enable is stopped, so it cannot undo this disable.
            if (blinkEyesAfterDelay != null) StopCoroutine(blinkEyesAfterDelay);
            ableToBlinkEyes = false;
            for (int i = 0; i < eyesBlinkers.Length; i++)
            {
                eyesBlinkers[i].AbleToBlinkEyes(0);
            }
        }
    }

    IEnumerator BlinkEyesAfterDelay()
    {
        yield return new WaitForSeconds(1.5f);
        ableToBlinkEyes = true;

        for (int i = 0; i < eyesBlinkers.Length; i++)
        {
            eyesBlinkers[i].AbleToBlinkEyes(1);
        }
    }
}
