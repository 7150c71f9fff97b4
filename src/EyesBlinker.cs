/*
 * Dims two lights to zero, waits half a second, brightens them back to 0.15, then holds
 * JustBlinked true for five seconds before resetting. Blinking advances this sequence by one frame
 * and is meant to be called each frame. AbleToBlinkEyes shows the two lit children and hides the
 * other two, or the reverse.
 */
using System.Collections;
using UnityEngine;

public class EyesBlinker : MonoBehaviour
{
    private readonly GameObject[] lightParents = new GameObject[4];
    private readonly Light[] lights = new Light[2];

    private bool eyesClosed, openingEyes, justBlinked;
    private readonly float intensity = .15f, blinkSpeed = .3f;

    public bool JustBlinked => justBlinked;

    void Start()
    {
        // Children are wired up only when there are exactly four. The first two must carry Light
        // components.
        if (transform.childCount == 4)
        {
            lightParents[0] = transform.GetChild(0).gameObject;
            lightParents[1] = transform.GetChild(1).gameObject;
            lightParents[2] = transform.GetChild(2).gameObject;
            lightParents[3] = transform.GetChild(3).gameObject;

            lights[0] = lightParents[0].GetComponent<Light>();
            lights[1] = lightParents[1].GetComponent<Light>();
        }
    }

    public void Blinking()
    {
        if (!eyesClosed)
        {
            lights[0].intensity -= Time.deltaTime * blinkSpeed;
            lights[1].intensity -= Time.deltaTime * blinkSpeed;
        }


        // Closing is detected only when the intensity reads exactly 0.
        if (!eyesClosed && lights[0].intensity == 0)
        {
            eyesClosed = true;
            StartCoroutine(OpenEyesWithDelay());
        }


        // At 0.3 per second, going from 0 back to 0.15 takes about half a second. The clamp below
        // lands exactly on 0.15 so the equality test that follows can match.
        if (openingEyes && lights[0].intensity != intensity)
        {
            lights[0].intensity += Time.deltaTime * blinkSpeed;
            lights[1].intensity += Time.deltaTime * blinkSpeed;

            lights[0].intensity = lights[0].intensity > intensity ? intensity : lights[0].intensity;
            lights[1].intensity = lights[1].intensity > intensity ? intensity : lights[1].intensity;
        }

        // justBlinked is set in the coroutine's first step, before its yield, so the cooldown
        // starts only once per blink.
        if (!justBlinked && lights[0].intensity == intensity)
        {

            StartCoroutine(AbleToBlinkAgain());
            
        }
    }

    IEnumerator OpenEyesWithDelay()
    {

        yield return new WaitForSeconds(.5f);


        openingEyes = true;
    }

    /// <summary>
    /// While justBlinked is true, the handler stops driving this set and will not pick it again.
    /// </summary>
    IEnumerator AbleToBlinkAgain()
    {
        justBlinked = true;

        yield return new WaitForSeconds(5);

        eyesClosed = false;
        openingEyes = false;
        justBlinked = false;
    }

    public void AbleToBlinkEyes(int state)
    {
        lightParents[0].SetActive(state == 1);
        lightParents[1].SetActive(state == 1);
        lightParents[2].SetActive(state != 1);
        lightParents[3].SetActive(state != 1);
    }
}
