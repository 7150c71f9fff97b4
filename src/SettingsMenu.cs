/*
 * Loads and saves quality, fullscreen, resolution and audio levels through PlayerPrefs and
 * reflects them in the menu widgets. Start writes defaults on first run, then applies the stored
 * values. SetQuality and SetFullscreen apply and store their value at once. Audio levels are
 * stored only by SaveAudio, which also closes the menu. InitializeResolutions fills
 * screenResolutions and must run before SetResolution indexes it.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class SettingsMenu : MonoBehaviour
{
    [SerializeField]
    private GameObject pauseMenu;

    [SerializeField] private TabGroup tabGroup;

    [SerializeField] private Slider masterSlider;
    [SerializeField] private Slider musicSlider;
    [SerializeField] private Slider sfxSlider;

    [SerializeField] private TMP_Dropdown qualityDropdown;
    [SerializeField] private TMP_Dropdown resolutionDropdown;
    [SerializeField] private Toggle fullscreenToggle;

    private Resolution[] screenResolutions;

    private void Start()
    {
        // Set initial settings if this is the first time
        if (PlayerPrefs.GetInt("StartUp") == 0)
        {
            // A missing StartUp key reads as 0, so the defaults are written once, and this flag
            // keeps them from being written again.
            PlayerPrefs.SetInt("StartUp", 1);
            PlayerPrefs.SetInt("QualityIndex", 1);
            PlayerPrefs.SetInt("FullScreen", 1);
            PlayerPrefs.SetFloat("MasterVol", 0.8f);
            PlayerPrefs.SetFloat("MusicVol", 0.8f);
            PlayerPrefs.SetFloat("SFXVol", 0.8f);
        }
        // Set game settings
        if (PlayerPrefs.HasKey("QualityIndex"))
        {
            QualitySettings.SetQualityLevel(PlayerPrefs.GetInt("QualityIndex"));
            qualityDropdown.value = PlayerPrefs.GetInt("QualityIndex");
        }
        else
        {
            QualitySettings.SetQualityLevel(1);
            qualityDropdown.value = 1;
            qualityDropdown.RefreshShownValue();
        }
        // Convert.ToBoolean maps 0 to false and any other int to true, matching the 1 or 0 that
        // SetFullscreen stores.
        Screen.fullScreen = System.Convert.ToBoolean(PlayerPrefs.GetInt("FullScreen"));
        fullscreenToggle.isOn = System.Convert.ToBoolean(PlayerPrefs.GetInt("FullScreen"));
        masterSlider.value = PlayerPrefs.GetFloat("MasterVol");
        musicSlider.value = PlayerPrefs.GetFloat("MusicVol");
        sfxSlider.value = PlayerPrefs.GetFloat("SFXVol");
    }

    public void InitializeResolutions()
    {
        screenResolutions = Screen.resolutions;
        resolutionDropdown.ClearOptions();
        List<string> resolutions = new();
        int currentDropdownIndex = 0;
        for (int i = 0; i < screenResolutions.Length; i++)
        {
            // Options keep the order of Screen.resolutions, so dropdown index i maps back to
            // screenResolutions[i] in SetResolution.
            string option = screenResolutions[i].width + " x " + screenResolutions[i].height;
            resolutions.Add(option);
            // Both width and height must match. If several entries share a size, the last one
            // wins, and if none matches, index 0 is shown.
            if (screenResolutions[i].width == Screen.currentResolution.width)
            {
                if (screenResolutions[i].height == Screen.currentResolution.height)
                {
                    currentDropdownIndex = i;
                }
            }
        }
        resolutionDropdown.AddOptions(resolutions);
        resolutionDropdown.value = currentDropdownIndex;
        resolutionDropdown.RefreshShownValue();
    }

    public void ResetData()
    {
        SaveLoadManager.Instance.Reset(false);
        // With a pause menu, the scene loader is reached through its PauseMenu parent. Otherwise
        // it is looked up among this object's parents.
        if (pauseMenu != null)
        {
            pauseMenu.GetComponentInParent<PauseMenu>().SceneLoader.LoadSceneByName("MainMenu");
            return;
        }
        GetComponentInParent<SceneLoader>().LoadSceneByName("MainMenu");
    }

    public void SetQuality(int index)
    {
        QualitySettings.SetQualityLevel(index);
        PlayerPrefs.SetInt("QualityIndex", index);
    }

    public void SetFullscreen(bool isFull)
    {
        Screen.fullScreen = isFull;
        PlayerPrefs.SetInt("FullScreen", Convert.ToInt32(isFull));
    }

    public void SetResolution(int index)
    {
        Resolution R = screenResolutions[index];
        // The current fullscreen mode is kept, and the chosen resolution is not written to
        // PlayerPrefs.
        Screen.SetResolution(R.width, R.height, Screen.fullScreen);
    }

    public void SaveAudio()
    {
        PlayerPrefs.SetFloat("MasterVol", masterSlider.value);
        PlayerPrefs.SetFloat("MusicVol", musicSlider.value);
        PlayerPrefs.SetFloat("SFXVol", sfxSlider.value);
        Back();
    }

    public void Back()
    {
        // Hides this menu and, when one is assigned, shows the pause menu again.
        gameObject.SetActive(false);
        if (pauseMenu != null)
        {
            pauseMenu.SetActive(true);
        }
    }
}
