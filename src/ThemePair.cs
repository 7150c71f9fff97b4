/*
 * Serialized entry linking a level name to a ThemeBase. The private fields are edited in the
 * Inspector and read through the getters.
 */
using UnityEngine;

[System.Serializable]
public class ThemePair
{
  [SerializeField]
  private ThemeBase theme;
  [HideInInspector]
  public ThemeBase Theme
  {
    get 
    {
      return theme;
    }
  }

  [SerializeField] 
  private string levelName;
  [HideInInspector]
  public string LevelName
  {
    get 
    {
      return levelName;
    }
  }
}
