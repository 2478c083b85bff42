/*
 * Builds the resolution list, loads saved graphics, fullscreen and volume choices into the UI
 * controls, and stores them in PlayerPrefs when Save is clicked. Start fills the resolution
 * dropdown first, because LoadSettings needs the index of the current screen resolution as its
 * default. The quality, texture and anti-aliasing dropdowns are kept in step: choosing a preset
 * sets the other two, and changing either of those moves the quality dropdown to entry 6, which
 * setQuality treats as leaving the quality level alone. Saving then hands control back to
 * MainMenu.showSet.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;
using TMPro;
using UnityEngine.UI;
using System;

public class SettingsMenu : MonoBehaviour
{
    public AudioMixer audioMixer;
    public TMP_Dropdown resolutionDropDown;
    public TMP_Dropdown qualityDropDown;
    public TMP_Dropdown textureDropDown;
    public TMP_Dropdown aaDropDown;
    public GameObject menu;
    //Save Button
    public Button save;
    public Button quitButton;
    public Slider volumeSlider;

    /// <summary>
    /// Holds the last volume passed to setVolume; saveSettings stores this value rather than
    /// reading the mixer or the slider.
    /// </summary>
    private float currentVolume;

    /// <summary>
    /// Filled from Screen.resolutions in Start, so dropdown index i maps to resolutions[i], which
    /// setResoulution relies on.
    /// </summary>
    Resolution[] resolutions;
    void Start()
    {
        resolutionDropDown.ClearOptions();
        List<string> options = new List<string>();

        resolutions = Screen.resolutions;
        // Stays 0 when no listed resolution matches the current one, so the first entry becomes
        // the default.
        int currentResolutionIndex = 0;
        save.GetComponent<Button>().onClick.AddListener(onSaveClick);
        quitButton.GetComponent<Button>().onClick.AddListener(onQuitClick);
        for (int i = 0; i < resolutions.Length; i++)
        {
            string option = resolutions[i].width.ToString() + "X" + resolutions[i].height.ToString();
            options.Add(option);
            if (resolutions[i].width == Screen.currentResolution.width)
            {
                if (resolutions[i].height == Screen.currentResolution.height)
                {
                    currentResolutionIndex = i;
                }
            }
        }

        resolutionDropDown.AddOptions(options);
        resolutionDropDown.RefreshShownValue();

        // Runs after the options are added, so the restored or default resolution index refers to
        // a filled list.
        LoadSettings(currentResolutionIndex);
    }

    public void setVolume(float volume)
    {
        audioMixer.SetFloat("Volume", volume);
        currentVolume = volume;
    }
    public void setFullscreen(bool isFullScreen)
    {
        Screen.fullScreen = isFullScreen;
    }
    public void setResoulution(int resoulitionIndex)
    {
        // The index must lie within resolutions, and the current fullscreen state is kept.
        Resolution resolution = resolutions[resoulitionIndex];
        Screen.SetResolution(resolution.width, resolution.height, Screen.fullScreen);
    }
    public void setTextureQuality(int textureIndex)
    {
        QualitySettings.masterTextureLimit = textureIndex;
        // Moves the quality dropdown to entry 6, the one index for which setQuality leaves the
        // quality level unchanged.
        qualityDropDown.value = 6;
    }
    public void setAntiAliasing(int aaIndex)
    {
        QualitySettings.antiAliasing = aaIndex;
        qualityDropDown.value = 6;
    }
    public void setQuality(int qualityIndex)
    {

        // Index 6 keeps the current level, and indices 0 to 5 are passed straight to
        // SetQualityLevel.
        if (qualityIndex != 6)
        {
            QualitySettings.SetQualityLevel(qualityIndex);
        }

        // Higher presets lower the texture dropdown index and raise anti-aliasing: 1 sets texture
        // 2 and anti-aliasing 0, while 5 sets texture 0 and anti-aliasing 2. Index 6, or any other
        // index, leaves both as they are.
        switch (qualityIndex)
        {
            case 0:
                textureDropDown.value = 3;
                aaDropDown.value = 0;
                break;
            case 1:
                textureDropDown.value = 2;
                aaDropDown.value = 0;
                break;
            case 2:
                textureDropDown.value = 1;
                aaDropDown.value = 0;
                break;
            case 3:
                textureDropDown.value = 0;
                aaDropDown.value = 0;
                break;
            case 4:
                textureDropDown.value = 0;
                aaDropDown.value = 1;
                break;
            case 5:
                textureDropDown.value = 0;
                aaDropDown.value = 2;
                break;
        }

        qualityDropDown.value = qualityIndex;
    }
    public void exitGame()
    {
        Application.Quit();
    }
    public void saveSettings()
    {
        PlayerPrefs.SetInt("QualitySettingPreference", qualityDropDown.value);
        PlayerPrefs.SetInt("ResolutionPreference", resolutionDropDown.value);
        PlayerPrefs.SetInt("TextureQualityPreference", textureDropDown.value);
        PlayerPrefs.SetInt("AntiAliasingPreference", aaDropDown.value);
        // The bool is stored as 1 or 0, because PlayerPrefs holds no bools.
        PlayerPrefs.SetInt("FullscreenPreference", Convert.ToInt32(Screen.fullScreen));
        PlayerPrefs.SetFloat("VolumePreference", currentVolume);
    }
    /// <summary>
    /// Each key falls back to a default when absent: quality 3, the current screen resolution,
    /// texture 0, anti-aliasing 1 and fullscreen on.
    /// </summary>
    public void LoadSettings(int currentResolutionIndex)
    {
        if (PlayerPrefs.HasKey("QualitySettingPreference"))
        {
            qualityDropDown.value = PlayerPrefs.GetInt("QualitySettingPreference");
        }
        else
        {
            qualityDropDown.value = 3;
        }

        if (PlayerPrefs.HasKey("ResolutionPreference"))
        {
            resolutionDropDown.value = PlayerPrefs.GetInt("ResolutionPreference");
        }
        else
        {
            resolutionDropDown.value = currentResolutionIndex;
        }

        if (PlayerPrefs.HasKey("TextureQualityPreference"))
        {
            textureDropDown.value = PlayerPrefs.GetInt("TextureQualityPreference");
        }
        else
        {
            textureDropDown.value = 0;
        }

        if (PlayerPrefs.HasKey("AntiAliasingPreference"))
        {
            aaDropDown.value = PlayerPrefs.GetInt("AntiAliasingPreference");
        }
        else
        {
            aaDropDown.value = 1;
        }

        if (PlayerPrefs.HasKey("FullscreenPreference"))
        {
            Screen.fullScreen = Convert.ToBoolean(PlayerPrefs.GetInt("FullscreenPreference"));
        }
        else
        {
            Screen.fullScreen = true;
        }

        if (PlayerPrefs.HasKey("VolumePreference"))
        {
            volumeSlider.value = PlayerPrefs.GetFloat("VolumePreference");
        }
        else
        {
            volumeSlider.value = PlayerPrefs.GetFloat("VolumePreference");
        }
    }
    void onQuitClick()
    {
        Debug.Log("Working");
        exitGame();
    }
    void onSaveClick()
    {
        saveSettings();
        // menu must carry a MainMenu component; given that hideSet flipped isActive earlier,
        // showSet hides this settings panel and shows the main menu again.
        menu.GetComponent<MainMenu>().showSet();

    }
}
