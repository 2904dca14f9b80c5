/*
 * Drives the game from a console. Start registers three scenes with Engine, creates the ad object
 * and plays one frame so that the menu gets built; Main then hands each input line to Do until
 * input ends or Engine.Running turns false. Each scene builder runs inside Engine.Frame when its
 * scene loads, empties the buttons table and refills it with closures over the objects it has just
 * made, so a typed word reaches only the current scene's buttons. The builders also set the shared
 * sound and bike fields, which Do reads when a button is clicked or the bike is moved.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Does Unity's part: builds the game's scenes in code, set as the editor's inspector would, and
/// plays them from typed lines, one user action a line.
/// </summary>
public static class Program
{
    /// <summary>
    /// Seconds of game time per frame, so one simulated second is 50 frames: "wait 1" gives
    /// Math.Round(1 / 0.02) = 50 calls to Engine.Frame.
    /// </summary>
    const float Step = 0.02f;
    /// <summary>
    /// Maps a typed word to its click action; every scene builder clears it first, so a word from
    /// an earlier scene is not found after a load.
    /// </summary>
    static readonly Dictionary<string, Action> buttons = new Dictionary<string, Action>();
    /// <summary>
    /// Set by Screen for each scene that has buttons; Do plays its button sound before each known
    /// button's action.
    /// </summary>
    static SoundManager sound;
    /// <summary>
    /// Set only by Level, and read by the "move" command.
    /// </summary>
    static GameObject bike;

    public static void Main()
    {
        Start();
        string line;
        // Ends on end of input, or once Engine.Running turns false, as Application.Quit makes it.
        while (Engine.Running && (line = Console.ReadLine()) != null)
        {
            Do(line);
        }
    }

    public static void Start()
    {
        // Empties objects, scenes and the touching pairs, so a repeated Start begins from nothing.
        Engine.Reset();
        // The order of registration is the build order: Menu is index 0, LoadingScreen 1 and Level
        // 2, as Application.LoadLevel(int) and loadedLevel count them.
        Engine.AddScene("Menu", Menu);
        Engine.AddScene("LoadingScreen", LoadingScreen);
        Engine.AddScene("Level", Level);
        // The object is active, so AddComponent runs ConsoliAds.Awake at once; Awake marks it
        // DontDestroyOnLoad, so the scene cleanup in Engine.Frame keeps it through every load.
        ConsoliAds ads = New<ConsoliAds>("ConsoliAds");
        // ShowInterstitial looks a place up by the number of its sceneType, so 2 finds the loading
        // screen entry; only that place skips its first ad.
        ads.scenes = new[] { AdPlace(SceneTypes.LoadingScreen, true), AdPlace(SceneTypes.Pause, false), AdPlace(SceneTypes.MissionComplete, false), AdPlace(SceneTypes.MissionFailed, false) };
        // Only records the pending scene; the frame below builds it, and without that frame the
        // menu would not exist until the first "wait".
        Application.LoadLevel("Menu");
        Engine.Frame(Step);
    }

    /// <summary>
    /// "wait S" plays S seconds of frames, "move X Y Z" puts the bike there, "background" and
    /// "foreground" pause and resume the app, and any other word clicks that button.
    /// </summary>
    public static void Do(string line)
    {
        // RemoveEmptyEntries keeps runs of spaces from giving empty words, and a blank line gives
        // none and is ignored.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return;
        }
        if (words[0] == "wait")
        {
            // A time under half a step, below 0.01 s, rounds to no frames, and a negative one also
            // runs none.
            for (int frames = (int)Math.Round(Number(words[1]) / Step); frames > 0; frames--)
            {
                Engine.Frame(Step);
            }
        }
        else if (words[0] == "move")
        {
            // Sets the position directly, with no NavMeshAgent or collision in between; the next
            // frame's triggers and overlap checks see the new place.
            bike.transform.position = new Vector3(Number(words[1]), Number(words[2]), Number(words[3]));
        }
        else if (words[0] == "background" || words[0] == "foreground")
        {
            // Engine.Pause sends OnApplicationPause(true) for "background" and false for
            // "foreground" to every live component.
            Engine.Pause(words[0] == "background");
        }
        else if (buttons.TryGetValue(words[0], out Action click))
        {
            sound.PlayButtonSound();
            click();
        }
        else
        {
            Console.WriteLine("There is no button " + words[0] + " here");
        }
    }

    /// <summary>
    /// The invariant culture makes "1.5" parse the same on any machine locale.
    /// </summary>
    static float Number(string word) => float.Parse(word, CultureInfo.InvariantCulture);

    static CAScene AdPlace(SceneTypes place, bool skipFirst)
    {
        // ShowInterstitial tries networkList in order, Heyzap then Vungle, and StartApp last as
        // failOver, stopping at the first network that shows an ad.
        var settings = new CAInterstitialAndVideoSettings { skipFirst = skipFirst, failOver = AdNetworkTypeInterstitialAndVideo.STARTAPPINTERSTITIAL };
        settings.networkList = new[] { AdNetworkTypeInterstitialAndVideo.HEYZAPINTERSTITIAL, AdNetworkTypeInterstitialAndVideo.VUNGLE };
        return new CAScene { sceneType = place, interstitialAndVideo = settings };
    }

    static void Menu()
    {
        UIController ui = Screen();
        StartLoading splash = New<StartLoading>("StartLoading");
        splash.LevelName = new GameObject("Menu");
        splash.filled = Fill("LoadingBar");
        splash.LoadingScreen = new GameObject("Splash");
        // Hidden with a null parent makes an inactive root object, so its scripts are neither
        // woken nor updated until it is shown.
        splash.mainMenu = Hidden("MainMenu", null);
        New<exit>("Exit");
        New<destroyBGSound>("DestroyBGSound");
        GameObject loading = Hidden("Loading", null);
        // The closures capture this scene's ui and loading panel; the next builder clears the
        // table before they could point at destroyed objects.
        buttons["Play"] = () => ui.LoadLevelWithLoading(loading);
        buttons["Rate"] = () => ui.OpenURL("https://example.com/rate");
        buttons["Quit"] = ui.Quit;
    }

    static void LoadingScreen()
    {
        // This scene builds no Screen, so it clears the table itself and leaves no buttons.
        buttons.Clear();
        StartLoading loading = New<StartLoading>("StartLoading");
        loading.LevelName = new GameObject("LoadingScreen");
        loading.filled = Fill("LoadingBar");
    }

    static void Level()
    {
        UIController ui = Screen();
        ui.bgSound = new GameObject("BackgroundSound");
        LogicController logic = New<LogicController>("LogicController");
        logic.missionText = New<Text>("MissionText");
        logic.timeText = New<Text>("TimeText");
        logic.missionPanel = Hidden("MissionPanel", null);
        logic.missionComplete = Hidden("MissionComplete", null);
        logic.missionFailed = Hidden("MissionFailed", null);
        logic.bustedFill = Fill("BustedFill");
        logic.challanButton = new GameObject("ChallanButton");
        logic.challanPanel = Hidden("ChallanPanel", null);
        logic.closeChallanPanelButton = new GameObject("CloseChallanButton");
        logic.hitAndRun = Label("HitAndRun");
        logic.noParking = Label("NoParking");
        logic.crossedRedLine = Label("RedLight");
        logic.overspeeding = Label("Overspeeding");
        logic.onewayLane = Label("OneWay");
        logic.trafficJam = Label("TrafficJam");
        logic.arrow = new GameObject("Arrow").transform;
        logic.arrow.position = new Vector3(0, 2, -10);
        // Builds Mission1 to Mission6; Engine.Prefab takes each out of the scene, so only
        // instances made from them take part in play.
        for (int number = 1; number <= 6; number++)
        {
            logic.missionsPref.Add(Mission(number));
        }
        // The "Player" tag is what Busted's overlap check looks for; the bike starts 30 units
        // behind the origin with a collider of radius 0.5.
        bike = new GameObject("Bike") { tag = "Player" };
        bike.transform.position = new Vector3(0, 0, -30);
        bike.AddComponent<Collider>();
        logic.bikeSiren = bike.AddComponent<PoliceLights>();
        // A child of the bike, so it follows the bike's position; PoliceLights.Update sets it
        // active from activeLight each frame.
        logic.bikeSiren.lights = Hidden("Lights", bike);
        GameObject pauseMenu = Hidden("PauseMenu", null);
        buttons["Pause"] = () => ui.PauseMenu(pauseMenu);
        buttons["Resume"] = () => ui.Resume(pauseMenu);
        buttons["Restart"] = ui.Restart;
        buttons["Home"] = () => ui.LoadLevel("LoadingScreen");
        buttons["Challan"] = logic.ChallanButton;
        buttons["CloseChallan"] = logic.CloseChallanPanelButton;
    }

    /// <summary>
    /// A mission prefab: the suspect's car, "Agent", drives from the spawn point round its three waypoints.
    /// </summary>
    static GameObject Mission(int number)
    {
        var mission = new GameObject("Mission" + number) { tag = "Mission" + number };
        GameObject agent = Child("Agent", mission);
        // At 8 units a second, 0.16 a frame at Step, a 50-unit leg such as Destination (0,0,50) to
        // Destination2 (50,0,50) takes 6.25 s, 313 frames.
        agent.AddComponent<NavMeshAgent>().speed = 8;
        agent.AddComponent<Collider>();
        ControlAgent control = agent.AddComponent<ControlAgent>();
        control.busted = agent.AddComponent<Busted>();
        // The mission sits at the origin, so each waypoint's world position is also its local one;
        // an instance placed elsewhere by Instantiate carries its waypoints along with the same
        // offsets.
        control.destination = Waypoint("Destination", mission, new Vector3(0, 0, 50));
        control.destination2 = Waypoint("Destination2", mission, new Vector3(50, 0, 50));
        control.startingPoint = Waypoint("StartingPoint", mission, new Vector3(50, 0, 0));
        // Removed from the live objects without being destroyed, so Find and Update skip it while
        // Instantiate can still copy it.
        Engine.Prefab(mission);
        return mission;
    }

    static Transform Waypoint(string tag, GameObject mission, Vector3 position)
    {
        GameObject point = Child(tag, mission);
        // The tag equals the object's name, so a script can tell the waypoints apart by tag.
        point.tag = tag;
        point.transform.position = position;
        // A trigger, so Engine.Triggers sends OnTriggerEnter once the agent's collider comes
        // within the two radii, 0.5 + 0.5 = 1 unit.
        point.AddComponent<Collider>().isTrigger = true;
        return point.transform;
    }

    /// <summary>
    /// Starts a scene that has buttons: each of them plays the click of its SoundManager.
    /// </summary>
    static UIController Screen()
    {
        buttons.Clear();
        sound = New<SoundManager>("SoundManager");
        sound.gameObject.AddComponent<AudioSource>();
        // The name is what AudioSource.PlayOneShot logs when this clip plays.
        sound.impact = new AudioClip { name = "click" };
        return New<UIController>("UIController");
    }

    /// <summary>
    /// The new object is an active root, so a MonoBehaviour added here is woken at once.
    /// </summary>
    static T New<T>(string name) where T : Component, new() => new GameObject(name).AddComponent<T>();

    static GameObject Child(string name, GameObject parent)
    {
        var child = new GameObject(name);
        // A null parent leaves the object at the root, as the null-conditional gives a null
        // transform.
        child.transform.parent = parent?.transform;
        return child;
    }

    static GameObject Hidden(string name, GameObject parent)
    {
        GameObject hidden = Child(name, parent);
        // Engine.Show prints nothing while a scene is being built, so hiding here makes no console
        // line.
        hidden.SetActive(false);
        return hidden;
    }

    static Image Fill(string name)
    {
        Image image = New<Image>(name);
        // Image starts full, at 1, so each bar is emptied to start from nothing.
        image.fillAmount = 0;
        return image;
    }

    static Text Label(string word)
    {
        Text label = New<Text>(word);
        // Gives "0 HitAndRun 0" for "HitAndRun"; the text set while building is not printed.
        label.text = "0 " + word + " 0";
        return label;
    }
}
