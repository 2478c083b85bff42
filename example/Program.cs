// The start: it does the Unity editor's and player's part and no more. It builds the two scenes that the editor would hold,
// "MainMenu" and "SampleScene", from the scripts' own classes, wires their controls as a scene does,
// and turns typed lines into clicks and values, printing what the screen shows after each.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    // An asset, as in the editor: loaded at the start, it outlives the scenes.
    static AudioMixer mixer;

    /// <summary>
    /// Shows the first screen, then for each typed line runs a frame for the real seconds since the
    /// previous line, so coroutines that came due meanwhile resume, then applies the line and
    /// prints again; it stops at end of input or once Quit sets Engine.quit.
    /// </summary>
    static void Main()
    {
        Begin();
        Console.WriteLine(Shown());
        var clock = Stopwatch.StartNew();
        string line;
        while (!Engine.quit && (line = Console.ReadLine()) != null)
        {
            Run(() => Engine.Frame(clock.Elapsed.TotalSeconds));
            clock.Restart();
            Type(line);
            if (!Engine.quit) Console.WriteLine(Shown());
        }
    }

    /// <summary>
    /// Registers both builders, clears quit so a run can begin again after Quit, and makes a fresh
    /// mixer; the zero-second frame runs the scene's Start methods, so the first screen shows what
    /// they set.
    /// </summary>
    public static void Begin()
    {
        Engine.scenes["MainMenu"] = MainMenuScene;
        Engine.scenes["SampleScene"] = SampleScene;
        Engine.quit = false;
        mixer = new AudioMixer();
        SceneManager.LoadScene("MainMenu");
        Engine.Frame(0);
    }

    // A line names a control on the screen, with a value for those that hold one; "wait N" lets N seconds pass.
    public static void Type(string line)
    {
        // Spaces separate the name from the value, and words past the second are ignored: "Volume
        // -20" gives the name Volume and the value -20.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string value = words.Length > 1 ? words[1] : null;
        // Only "wait" with exactly one word after it advances the clock; a bad number throws
        // FormatException, which Run prints.
        if (words.Length == 2 && words[0] == "wait")
        {
            Run(() => Engine.Frame(double.Parse(value, CultureInfo.InvariantCulture)));
            return;
        }
        // Only active objects match, so of the two controls named Quit the one on the shown panel
        // is used; the first match that takes the line acts.
        foreach (var o in Engine.objects.Where(o => words.Length > 0 && o.name == words[0] && o.activeInHierarchy).ToArray())
        {
            Action act = null;
            // A button ignores any value; the other controls need one, so "Volume" alone matches
            // nothing and ends in the not-found message.
            if (o.GetComponent<Button>() is Button button) act = button.onClick.Invoke;
            else if (o.GetComponent<TMP_Dropdown>() is TMP_Dropdown dropdown && value != null) act = () => dropdown.value = int.Parse(value);
            else if (o.GetComponent<Slider>() is Slider slider && value != null) act = () => slider.value = float.Parse(value, CultureInfo.InvariantCulture);
            else if (o.GetComponent<Toggle>() is Toggle toggle && value != null) act = () => toggle.isOn = bool.Parse(value);
            if (act == null) continue;
            Run(act);
            // This frame runs Start on the behaviours of a scene the action has just loaded, and
            // resumes coroutines with no wait, before the screen is printed.
            Run(() => Engine.Frame(0));
            return;
        }
        Console.WriteLine("There is no control \"" + line + "\" on the screen");
    }

    // As Unity's console prints an exception, and the loop goes on.
    static void Run(Action act)
    {
        try { act(); }
        catch (Exception e) { Console.WriteLine(e.GetType().Name + ": " + e.Message); }
    }

    /// <summary>
    /// One line per kind of control on each active object, in creation order, then the engine line;
    /// each is indented two spaces, with no trailing newline.
    /// </summary>
    public static string Shown()
    {
        var lines = new List<string>();
        foreach (var o in Engine.objects.Where(o => o.activeInHierarchy))
        {
            if (o.GetComponent<Button>() != null) lines.Add("[" + o.name + "]");
            // ElementAtOrDefault gives null for an index with no option, so an empty dropdown
            // shows only its name and a colon.
            if (o.GetComponent<TMP_Dropdown>() is TMP_Dropdown dropdown) lines.Add(o.name + ": " + dropdown.options.ElementAtOrDefault(dropdown.value));
            if (o.GetComponent<Slider>() is Slider slider) lines.Add(o.name + ": " + slider.value);
            if (o.GetComponent<Toggle>() is Toggle toggle) lines.Add(o.name + ": " + toggle.isOn);
            if (o.GetComponent<TextMeshProUGUI>() is TextMeshProUGUI text) lines.Add(o.name + ": " + text.text);
            // Instantiated objects carry the (Clone) suffix; the side follows the sign of x, so a
            // card at the spawn point at x -1 is on player one's side.
            if (o.name.EndsWith("(Clone)")) lines.Add(o.name.Replace("(Clone)", "") + " on player " + (o.transform.position.x < 0 ? "one" : "two") + "'s side");
        }
        // A volume never set shows 0, as TryGetValue leaves the out value at its default.
        mixer.GetFloat("Volume", out float volume);
        lines.Add("engine: quality level " + QualitySettings.GetQualityLevel() + ", texture limit " + QualitySettings.masterTextureLimit
            + ", anti-aliasing " + QualitySettings.antiAliasing + ", resolution " + Screen.currentResolution.width + "x" + Screen.currentResolution.height
            + ", fullscreen " + Screen.fullScreen + ", volume " + volume);
        return string.Join("\n", lines.Select(l => "  " + l));
    }

    static GameObject Child(GameObject parent, string name)
    {
        var child = new GameObject(name);
        child.transform.SetParent(parent.transform);
        return child;
    }

    static T Control<T>(GameObject parent, string name) where T : Component, new() => Child(parent, name).AddComponent<T>();

    static TMP_Dropdown Dropdown(GameObject parent, string name, params string[] options)
    {
        var dropdown = Control<TMP_Dropdown>(parent, name);
        dropdown.AddOptions(options.ToList());
        return dropdown;
    }

    static void MainMenuScene()
    {
        var canvas = new GameObject("Canvas");
        var main = canvas.AddComponent<MainMenu>();
        var settings = canvas.AddComponent<SettingsMenu>();
        main.mainMenu = Child(canvas, "MainMenu");
        main.start = Control<Button>(main.mainMenu, "Start");
        main.settings = Control<Button>(main.mainMenu, "Settings");
        main.quit = Control<Button>(main.mainMenu, "Quit");
        var panel = main.Settingsmenu = Child(canvas, "SettingsMenu");
        // The settings panel starts inactive, so the first screen lists only the three main-menu
        // buttons.
        panel.SetActive(false);
        settings.menu = canvas;
        settings.audioMixer = mixer;
        settings.resolutionDropDown = Dropdown(panel, "Resolution");
        settings.qualityDropDown = Dropdown(panel, "Quality", "Very Low", "Low", "Medium", "High", "Very High", "Ultra", "Custom");
        settings.textureDropDown = Dropdown(panel, "Texture", "Full Res", "Half Res", "Quarter Res", "Eighth Res");
        settings.aaDropDown = Dropdown(panel, "AntiAliasing", "Disabled", "2x", "4x");
        settings.volumeSlider = Control<Slider>(panel, "Volume");
        var fullscreen = Control<Toggle>(panel, "Fullscreen");
        // Set before any listener is added, so this change from false to true calls nothing.
        fullscreen.isOn = true;
        settings.save = Control<Button>(panel, "Save");
        settings.quitButton = Control<Button>(panel, "Quit");

        // The listeners that the editor's OnClick and OnValueChanged lists hold.
        main.start.onClick.AddListener(main.startGame);
        main.quit.onClick.AddListener(main.quitGame);
        settings.resolutionDropDown.onValueChanged.AddListener(settings.setResoulution);
        settings.qualityDropDown.onValueChanged.AddListener(settings.setQuality);
        settings.textureDropDown.onValueChanged.AddListener(settings.setTextureQuality);
        settings.aaDropDown.onValueChanged.AddListener(settings.setAntiAliasing);
        settings.volumeSlider.onValueChanged.AddListener(settings.setVolume);
        fullscreen.onValueChanged.AddListener(settings.setFullscreen);
    }

    static GameObject Point(float x)
    {
        var point = new GameObject("Spawn");
        point.transform.position = new Vector3(x, 0, 0);
        return point;
    }

    /// <summary>
    /// Builds the game: 52 inactive card prefabs, the score texts and Play button, and the Game
    /// object whose deck and starter share that button.
    /// </summary>
    static void SampleScene()
    {
        // The prefabs are assets: under an inactive holder, so that neither Find nor the screen sees them.
        var prefabs = new GameObject("Prefabs");
        prefabs.SetActive(false);
        string[] suits = { "Hearts", "Diamonds", "Clubs", "Spades" };
        string[] faces = { "Jack", "Queen", "King", "Ace" };
        var cards = new GameObject[52];
        for (int i = 0; i < 52; i++)
        {
            // Rank runs 2 to 14 within each suit of 13: i = 11 gives 13, faces[2] and suits[0], so
            // "King of Hearts"; i = 12 gives the Ace at 14.
            int rank = i % 13 + 2;
            cards[i] = Child(prefabs, (rank > 10 ? faces[rank - 11] : rank.ToString()) + " of " + suits[i / 13]);
            var property = cards[i].AddComponent<CardProperty>();
            property.suit = suits[i / 13];
            property.attackPower = property.value = rank;
        }

        var scores = new GameObject("PlayerScores");
        Control<TextMeshProUGUI>(scores, "log");
        Control<TextMeshProUGUI>(scores, "Player_One_Score");
        Control<TextMeshProUGUI>(scores, "Player_Two_Score");
        var play = Control<Button>(scores, "Play");

        var game = new GameObject("Game");
        var deck = game.AddComponent<cardsB>();
        deck.cards = cards;
        // Player one's points lie at negative x and player two's at positive x, which Shown reads
        // as the side.
        deck.SpawnLocation = new[] { Point(-1), Point(1) };
        deck.Hidden_Spawn_PlayerOne = new[] { Point(-2), Point(-3), Point(-4) };
        deck.Hidden_Spawn_PlayerTwo = new[] { Point(2), Point(3), Point(4) };
        deck.hiddenCard = Child(prefabs, "Hidden card");
        deck.thePlayButton = play;
        var starter = game.AddComponent<startGame>();
        starter.playButton = play;
        starter.cardsB = deck;
    }
}
