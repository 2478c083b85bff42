/*
 * Drives the main menu and settings panel through typed lines and checks the engine's settings,
 * the printed screen and the saved preferences. The engine's state is static and the preferences
 * sit in a file, so each test deletes the file and Restart puts the engine back to fixed values
 * before building the menu again; one test calls Restart a second time to act as the next run.
 */
using System.IO;
using TMPro;
using UnityEngine;
using Xunit;

// The engine's state is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class MenuTests
{
    public MenuTests()
    {
        // Without the prefs file every setting reads as missing, so the defaults load; File.Delete
        // does not throw when the file is absent.
        File.Delete(PlayerPrefs.file);
        Restart();
    }

    // A new run of the program, on an engine in its first state.
    static void Restart()
    {
        // Engine settings survive Begin, so they are set to known values first; the settings
        // scene's Start then changes them, as StartsOnTheMainMenu shows.
        QualitySettings.masterTextureLimit = QualitySettings.antiAliasing = 0;
        QualitySettings.SetQualityLevel(0);
        Screen.SetResolution(1920, 1080, false);
        Program.Begin();
    }

    static TMP_Dropdown Dropdown(string name) => GameObject.Find(name).GetComponent<TMP_Dropdown>();

    [Fact]
    public void StartsOnTheMainMenu()
    {
        Assert.Equal("  [Start]\n  [Settings]\n  [Quit]\n  engine: quality level 3, texture limit 0, anti-aliasing 1, resolution 1920x1080, fullscreen True, volume 0", Program.Shown());
    }

    [Fact]
    public void SettingsOpensThePanelAndSaveBringsTheMainMenuBack()
    {
        Program.Type("Settings");
        Assert.NotNull(GameObject.Find("SettingsMenu"));
        // Find sees only active objects, so the main-menu panel is now hidden.
        Assert.Null(GameObject.Find("MainMenu"));
        Program.Type("Save");
        Assert.Null(GameObject.Find("SettingsMenu"));
        Assert.NotNull(GameObject.Find("MainMenu"));
        Assert.True(PlayerPrefs.HasKey("QualitySettingPreference"));
    }

    [Fact]
    public void StartLoadsTheGame()
    {
        Program.Type("Start");
        Assert.Null(GameObject.Find("Canvas"));
        Assert.NotNull(GameObject.Find("PlayerScores"));
    }

    [Theory]
    [InlineData("Quit")]
    [InlineData("Settings", "Quit")]
    public void QuitEndsTheProgram(params string[] lines)
    {
        foreach (string line in lines)
            Program.Type(line);
        Assert.True(Engine.quit);
    }

    [Fact]
    public void StartFillsTheResolutionsAndLoadsTheDefaults()
    {
        Program.Type("Settings");
        // One option per entry of Screen.resolutions, written width X height.
        Assert.Equal(new[] { "1280X720", "1920X1080", "2560X1440" }, Dropdown("Resolution").options);
        // With no saved prefs: resolution 1 is the current 1920x1080, and quality shows 6, Custom,
        // while the level is 3.
        Assert.Equal(new[] { 1, 6, 0, 1 }, new[] { Dropdown("Resolution").value, Dropdown("Quality").value, Dropdown("Texture").value, Dropdown("AntiAliasing").value });
        Assert.Equal(3, QualitySettings.GetQualityLevel());
        Assert.Equal(1, QualitySettings.antiAliasing);
        Assert.True(Screen.fullScreen);
    }

    [Fact]
    public void QualitySetsThePresetAndCustomChangesNoLevel()
    {
        Program.Type("Settings");
        Program.Type("Quality 1");
        // Preset 1 also moves the texture and anti-aliasing dropdowns, to 2 and 0.
        Assert.Equal(new[] { 1, 2, 0 }, new[] { Dropdown("Quality").value, Dropdown("Texture").value, Dropdown("AntiAliasing").value });
        Assert.Equal(1, QualitySettings.GetQualityLevel());
        Assert.Equal(2, QualitySettings.masterTextureLimit);
        // Custom, index 6, leaves the level at 1.
        Program.Type("Quality 6");
        Assert.Equal(1, QualitySettings.GetQualityLevel());
    }

    [Theory]
    [InlineData("Texture 2")]
    [InlineData("AntiAliasing 2")]
    public void TextureAndAntiAliasingTurnQualityToCustom(string line)
    {
        Program.Type("Settings");
        Program.Type("Quality 0");
        Program.Type(line);
        Assert.Equal(2, line.StartsWith("Texture") ? QualitySettings.masterTextureLimit : QualitySettings.antiAliasing);
        // A texture or anti-aliasing change turns the quality dropdown to Custom.
        Assert.Equal(6, Dropdown("Quality").value);
    }

    [Fact]
    public void ResolutionKeepsFullscreen()
    {
        Program.Type("Settings");
        Program.Type("Resolution 0");
        Assert.Equal(1280, Screen.currentResolution.width);
        Assert.True(Screen.fullScreen);
    }

    [Fact]
    public void VolumeSetsTheMixer()
    {
        Program.Type("Settings");
        // The slider takes -20 as it is and passes it on to the mixer.
        Program.Type("Volume -20");
        Assert.EndsWith("volume -20", Program.Shown());
    }

    [Fact]
    public void FullscreenSetsTheScreen()
    {
        Program.Type("Settings");
        Program.Type("Fullscreen false");
        Assert.False(Screen.fullScreen);
    }

    [Fact]
    public void SavedSettingsAreLoadedAtTheNextStart()
    {
        Program.Type("Settings");
        foreach (string line in new[] { "Quality 5", "Resolution 2", "Volume -20", "Fullscreen false", "Save" })
            Program.Type(line);
        Restart();
        Program.Type("Settings");
        // After Save and a restart the choices come back: quality 5 is Ultra, whose texture and
        // anti-aliasing dropdowns show Full Res and 4x, with the engine at anti-aliasing 2.
        Assert.Equal("  Resolution: 2560X1440\n  Quality: Ultra\n  Texture: Full Res\n  AntiAliasing: 4x\n  Volume: -20\n  Fullscreen: True\n  [Save]\n  [Quit]\n"
            + "  engine: quality level 5, texture limit 0, anti-aliasing 2, resolution 2560x1440, fullscreen False, volume -20", Program.Shown());
    }
}
