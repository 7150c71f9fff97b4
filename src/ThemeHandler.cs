using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Switches themes as levels load and unload, using the level-to-theme pairs set in the inspector.
/// </summary>
public class ThemeHandler : MonoBehaviour
{
  [SerializeField] 
  private ThemePair[] themePairs;

  private Theme prevTheme;
  public bool SameScene
  {
    get;
    set;
  }

  // The key is the level name, the value is the theme from the audiomanager that should play in it.
  private Dictionary<string, Theme> pairs = new Dictionary<string, Theme>();

  private void Start()
  {
    foreach (var pair in themePairs)
    {
      // FirstOrDefault gives null when no AudioManager theme has that sound name. Add throws if
      // two pairs share a level name.
      pairs.Add(pair.LevelName, AudioManager.Instance.Themes.Where((x) => x.ThemeBase.SoundName == pair.Theme.SoundName).FirstOrDefault());
    }
  }

  private void OnEnable()
  {
    SceneManager.sceneLoaded += SceneManager_sceneLoaded;
    SceneManager.sceneUnloaded += SceneManager_sceneUnloaded;
  }

  private void OnDisable()
  {
    SceneManager.sceneLoaded -= SceneManager_sceneLoaded;
    SceneManager.sceneUnloaded -= SceneManager_sceneUnloaded;
  }

  private void SceneManager_sceneLoaded(Scene loadedScene, LoadSceneMode loadSceneMode)
  {
    //If scene doesnt exist in dictionary, return as nothing needs to change
    if (!pairs.ContainsKey(loadedScene.name))
    {
      return;
    }

    //Sets the current theme and start transition
    Theme currentTheme = pairs[loadedScene.name];
    // The coroutine tests Playing only after its one-second wait, so the flag cleared below is
    // already false by then.
    StartCoroutine(currentTheme.TransitionWithDelay());

    //If theme is not the same, set previous themes bool to false
    if (prevTheme != currentTheme && prevTheme != null)
    {
      prevTheme.Playing = false;
    }
  }

  private void SceneManager_sceneUnloaded(Scene unloadedScene)
  {
    //If scene doesnt exist in dictionary, return as nothing needs to change or level is same as previous
    if (!pairs.ContainsKey(unloadedScene.name) || SameScene)
    {
      SameScene = false;
      return;
    }

    //Sets previous theme before unloading
    prevTheme = pairs[unloadedScene.name];
    StartCoroutine(AudioManager.Instance.FadeSound(prevTheme.AudioSourceObj));
  }
}
