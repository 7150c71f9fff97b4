/*
 * Fades a renderer's material from StartColor to EndColor over time seconds when Change is called.
 * The colour snaps back to StartColor each time the object is enabled.
 */
using System.Collections;
using UnityEngine;

public class ColorChange : MonoBehaviour
{
  public Color StartColor;
  public Color EndColor;
  public float time;
  private Material myMaterial;

  private void Awake()
  {
    // Renderer.material gives this object its own material instance, so the tint does not spread
    // to other objects sharing the material.
    myMaterial = GetComponent<Renderer>().material;

    if (myMaterial == null)
    {
      myMaterial = GetComponent<SkinnedMeshRenderer>().material;
    }
  }

  private void OnEnable()
  {
    myMaterial.color = StartColor;
  }

  public void Change()
  {
    // Each call starts its own coroutine, so overlapping calls all write the colour every frame.
    StartCoroutine(CycleMaterial(StartColor, EndColor, time, myMaterial));
  }

  private IEnumerator CycleMaterial(Color startColor, Color endColor, float cycleTime, Material mat)
  {
    float currentTime = 0.0f;
    while (currentTime < cycleTime)
    {
      currentTime += Time.deltaTime;

      // normalizedTime can pass 1 on the last frame, and Color.Lerp clamps it, so the fade ends
      // exactly on EndColor. If the time is 0 or less, the loop never runs.
      float normalizedTime = currentTime / cycleTime;

      // Interpolate between the start and end colors
      Color currentColor = Color.Lerp(startColor, endColor, normalizedTime);

      mat.color = currentColor;

      yield return null; // Ensure this loop runs each frame
    }
  }
}
