/*
 * Shows this object's sprites only while BuildManager reports a placement preview. While enabled,
 * it listens to BuildManager's PlacementPreviewEnter and PlacementPreviewExit events. The sprites
 * start hidden in Awake and are hidden again on disable.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlaceOption : MonoBehaviour
{
  private SpriteRenderer[] renderers;

  private void Awake()
  {
    // Gathers this object's own SpriteRenderer as well as those of children; inactive children are
    // skipped.
    renderers = GetComponentsInChildren<SpriteRenderer>();

    foreach (SpriteRenderer renderer in renderers)
    {
      renderer.enabled = false;
    }
  }

  private void OnEnable()
  {
    // If BuildManager does not exist yet, subscribing waits until the end of the frame;
    // DelayedEnable assumes it exists by then.
    if (BuildManager.Instance == null)
    {
      StartCoroutine(DelayedEnable());
      return;
    }

    BuildManager.Instance.PlacementPreviewEnter += Instance_PlacementPreviewEnter;
    BuildManager.Instance.PlacementPreviewExit += Instance_PlacementPreviewExit;
  }

  private void OnDisable()
  {
    // Hides the sprites on disable, so a preview that was showing does not reappear when the
    // object is enabled again.
    foreach (SpriteRenderer renderer in renderers)
    {
      renderer.enabled = false;
    }
    BuildManager.Instance.PlacementPreviewEnter -= Instance_PlacementPreviewEnter;
    BuildManager.Instance.PlacementPreviewExit -= Instance_PlacementPreviewExit;
  }

  private IEnumerator DelayedEnable()
  {
    yield return new WaitForEndOfFrame();

    BuildManager.Instance.PlacementPreviewEnter += Instance_PlacementPreviewEnter;
    BuildManager.Instance.PlacementPreviewExit += Instance_PlacementPreviewExit;
  }

  private void Instance_PlacementPreviewEnter()
  {
    foreach (SpriteRenderer renderer in renderers)
    {
      renderer.enabled = true;
    }
  }

  private void Instance_PlacementPreviewExit()
  {
    foreach (SpriteRenderer renderer in renderers)
    {
      renderer.enabled = false;
    }
  }
}
