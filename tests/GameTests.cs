/*
 * Plays the game end to end by sending text commands such as "Play", "wait N", "move x y z" and
 * button names to Program.Do, then checks scene objects and the console text captured in a
 * StringWriter. xUnit builds a new instance for each test, so the constructor's Program.Start
 * returns every test to the Menu. Parallel runs are turned off because the console,
 * Time.timeScale, the loaded level and static ad flags are shared by all tests. Level enters the
 * game scene, and Mission finds the current mission by matching its briefing against the table,
 * whose index gives the clone name and score label.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the example afresh at the Menu and plays it as a user would, reading the screen.
/// </summary>
public class GameTests
{
    /// <summary>
    /// Each mission's briefing, its time and its score label, in LogicController's order.
    /// </summary>
    static readonly (string text, int time, string label)[] missions =
    {
        ("Hit and run", 80, "HitAndRun"), ("no parking", 90, "NoParking"), ("red light", 120, "RedLight"),
        ("overspeeding", 100, "Overspeeding"), ("one way", 120, "OneWay"), ("Traffic jam", 140, "TrafficJam"),
    };

    /// <summary>
    /// Output builds up over a whole test, so Contains checks also see earlier messages unless the
    /// buffer is cleared.
    /// </summary>
    readonly StringWriter screen = new StringWriter();

    public GameTests()
    {
        // The console is redirected before Start, so messages printed during startup are captured
        // too.
        Console.SetOut(screen);
        Program.Start();
    }

    /// <summary>
    /// Commands run in the given order, so each "wait" moves time on between the commands on either
    /// side of it.
    /// </summary>
    static void Play(params string[] lines) => Array.ForEach(lines, Program.Do);

    static LogicController Level()
    {
        Play("Play", "wait 0.1");
        return Object.FindObjectOfType<LogicController>();
    }

    /// <summary>
    /// Single throws when the briefing contains no entry's text or more than one, so each briefing
    /// must match exactly one entry.
    /// </summary>
    static (string text, int time, string label) Mission(LogicController logic) => missions.Single(m => logic.missionText.text.Contains(m.text));

    [Fact]
    public void MissionBriefingSpawnsTheSuspectAndCountsDown()
    {
        LogicController logic = Level();
        var mission = Mission(logic);
        Assert.True(logic.missionPanel.activeSelf);
        Assert.True(logic.bikeSiren.lights.activeSelf);
        Assert.False(logic.arrow.gameObject.activeSelf);
        Play("wait 3");
        Assert.False(logic.missionPanel.activeSelf);
        Play("wait 2");
        // Five seconds in, the clock reads the mission time minus two; for "Hit and run" that is
        // 80 - 2, shown as "Time : 78".
        Assert.Equal("Time : " + (mission.time - 2), logic.timeText.text);
        // The table index plus one gives the prefab clone name, so index 0 gives
        // "Mission1(Clone)".
        Transform agent = GameObject.Find("Mission" + (Array.IndexOf(missions, mission) + 1) + "(Clone)").transform.Find("Agent");
        Assert.True(logic.arrow.gameObject.activeSelf);
        // The arrow points at the suspect when its forward vector is within 0.001 of the unit
        // vector from the arrow to the agent.
        Assert.True(Vector3.Distance((agent.position - logic.arrow.position).normalized, logic.arrow.forward) < 0.001f);
    }

    [Fact]
    public void BustTakesFourSecondsBesideTheCarAndBriefsTheNextMission13SecondsLater()
    {
        LogicController logic = Level();
        // Moving to (0, 0, 1) puts the bike beside the car, and the Agent is then found at 6.5 s
        // but gone at 7.5 s.
        Play("move 0 0 1", "wait 6.5");
        Assert.NotNull(GameObject.Find("Agent"));
        Play("wait 1");
        Assert.Null(GameObject.Find("Agent"));
        // Moving to z = -30 leaves the car far behind, and two seconds later the siren is off and
        // the bust bar is back to zero.
        Play("move 0 0 -30", "wait 2");
        Assert.False(logic.bikeSiren.lights.activeSelf);
        Assert.Equal(0, logic.bustedFill.fillAmount);
        Play("wait 1");
        Assert.Contains("Interstitial shown: VUNGLE", screen.ToString());
        // The panel is still hidden 12 s after the bust and showing at 13 s, which bounds when the
        // next briefing appears.
        Play("wait 9");
        Assert.False(logic.missionPanel.activeSelf);
        Play("wait 1");
        Assert.True(logic.missionPanel.activeSelf);
        Assert.True(logic.bikeSiren.lights.activeSelf);
    }

    /// <summary>
    /// Plays missions as they come up, busting each one the first time and letting it time out the
    /// second, until every mission has scored a win and a loss.
    /// </summary>
    [Fact]
    public void EachMissionHasItsTimeAndScoresOnItsOwnLabel()
    {
        LogicController logic = Level();
        int[] wins = new int[6], losses = new int[6];
        // The cap of 100 missions turns a mission that never comes up into a failed assert rather
        // than an endless loop.
        for (int played = 0; played < 100 && losses.Contains(0); played++)
        {
            var mission = Mission(logic);
            int index = Array.IndexOf(missions, mission);
            // A mission wins the first time, loses only while it has a win and no loss, and wins
            // again after that.
            bool lose = wins[index] > 0 && losses[index] == 0;
            Assert.Equal("Time : " + mission.time, logic.timeText.text);
            // A loss waits out the clock plus 2.5 s, so "Hit and run" waits 82.5 s; a win waits
            // 6.5 s beside the car.
            Play(lose ? "move 0 0 -30" : "move 0 0 1", "wait " + (lose ? mission.time + 2.5 : 6.5));
            // Checks every 0.02 s for up to 50 steps, about one second, until the Agent is gone.
            for (int frame = 0; frame < 50 && GameObject.Find("Agent"); frame++)
            {
                Play("wait 0.02");
            }
            Assert.Null(GameObject.Find("Agent"));
            (lose ? losses : wins)[index]++;
            for (int i = 0; i < 6; i++)
            {
                // Each label must read "wins label losses", for example "1 HitAndRun 0", so a
                // result counted under the wrong mission fails here.
                Assert.Equal(wins[i] + " " + missions[i].label + " " + losses[i], GameObject.Find(missions[i].label).GetComponent<Text>().text);
            }
            Play("wait 2");
            Assert.True((lose ? logic.missionFailed : logic.missionComplete).activeSelf);
            // 2 + 11.1 s after the result, the next briefing is up when the loop reads its text,
            // matching the 13 s gap in the bust test.
            Play("wait 11.1");
        }
        Assert.DoesNotContain(0, losses);
    }

    [Fact]
    public void ChallanPanelOpensAndCloses()
    {
        LogicController logic = Level();
        Play("Challan");
        Assert.True(logic.challanPanel.activeSelf);
        Play("CloseChallan");
        Assert.False(logic.challanPanel.activeSelf);
    }

    [Fact]
    public void ButtonsPlayTheClick()
    {
        Play("Rate");
        Assert.Contains("Playing click", screen.ToString());
    }

    [Fact]
    public void SuspectPatrolsItsWaypointsAndPullsOverForTheBike()
    {
        Level();
        Play("wait 3.1");
        GameObject car = GameObject.Find("Agent");
        NavMeshAgent agent = car.GetComponent<NavMeshAgent>();
        ControlAgent control = car.GetComponent<ControlAgent>();
        Assert.Equal(control.destination.position, agent.destination);
        // The suspect heads to destination at speed 8, then to destination2 at 10, then to
        // startingPoint, then back to destination at 10.
        Assert.Equal(8, agent.speed);
        Play("wait 6.5");
        Assert.Equal(control.destination2.position, agent.destination);
        Assert.Equal(10, agent.speed);
        Play("wait 5");
        Assert.Equal(control.startingPoint.position, agent.destination);
        Play("wait 5");
        Assert.Equal(control.destination.position, agent.destination);
        Assert.Equal(10, agent.speed);
        // Three units along x puts the bike beside the car, which slows the suspect to 6.
        Vector3 beside = car.transform.position + new Vector3(3, 0, 0);
        // Invariant formatting keeps '.' as the decimal sign, so the command text does not depend
        // on the current culture.
        Play(FormattableString.Invariant($"move {beside.x} {beside.y} {beside.z}"), "wait 0.1");
        Assert.Equal(6, agent.speed);
        Vector3 at = car.transform.position;
        Play(FormattableString.Invariant($"move {at.x} {at.y} {at.z}"), "wait 0.1");
        // On the car's own position the bust sets stopAgent, and the car then holds still for a
        // full second.
        Assert.True(control.busted.stopAgent);
        at = car.transform.position;
        Play("wait 1");
        Assert.Equal(at, car.transform.position);
    }

    [Fact]
    public void PauseFreezesTheGameAfterAFifthOfASecondAndResumeGoesOn()
    {
        LogicController logic = Level();
        Play("wait 5", "Pause", "wait 0.1");
        Assert.Equal(1, Time.timeScale);
        Play("wait 0.2");
        Assert.Equal(0, Time.timeScale);
        string frozen = logic.timeText.text;
        Play("wait 3");
        Assert.Equal(frozen, logic.timeText.text);
        Play("Resume", "wait 3");
        Assert.Equal(1, Time.timeScale);
        Assert.NotEqual(frozen, logic.timeText.text);
        // Resuming within a tenth of a second of Pause keeps timeScale at 1, so Resume also
        // cancels the pending freeze.
        Play("Pause", "wait 0.1", "Resume", "wait 0.3");
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void HomeKeepsTheMusicThroughTheLoadingScreenAndSkipsItsFirstInterstitial()
    {
        Level();
        // The first Home press loads the loading scene at level 1 with no interstitial, and the
        // second press shows one.
        Play("Home", "wait 0.1");
        Assert.Equal(1, Application.loadedLevel);
        Assert.Contains("Banner hidden", screen.ToString());
        Assert.DoesNotContain("Interstitial shown", screen.ToString());
        // BackgroundSound survives into the loading scene and is gone once level 0 loads 23 s
        // later.
        Assert.NotNull(GameObject.Find("BackgroundSound"));
        Play("wait 23");
        Assert.Equal(0, Application.loadedLevel);
        Assert.Null(GameObject.Find("BackgroundSound"));
        Play("Play", "wait 0.1", "Home", "wait 0.1");
        Assert.Contains("Interstitial shown: VUNGLE", screen.ToString());
    }

    [Fact]
    public void MenuAndLevelButtonsAndSceneLoading()
    {
        Play("Rate");
        Assert.Contains("Opening https://example.com/rate", screen.ToString());
        // An unregistered scene name prints an error and leaves level 0 loaded.
        Application.LoadLevel("Nowhere");
        Play("wait 0.1");
        Assert.Equal(0, Application.loadedLevel);
        Assert.Contains("Error: scene 'Nowhere' is not registered", screen.ToString());
        LogicController logic = Level();
        Play("Restart", "wait 0.1");
        // The destroyed controller converts to false through UnityEngine.Object's bool operator.
        Assert.False(logic);
        Assert.Equal(2, Application.loadedLevel);
        Assert.True(Object.FindObjectOfType<LogicController>());
        Play("Quit");
        // Quit is not on the level screen; after Program.Start it is on the Menu and stops the
        // engine.
        Assert.Contains("There is no button Quit here", screen.ToString());
        Program.Start();
        Play("Quit");
        Assert.False(Engine.Running);
    }

    [Fact]
    public void SplashShowsTheMainMenuAndTheLoadingScreenGoesOnToTheMenu()
    {
        StartLoading splash = Object.FindObjectOfType<StartLoading>();
        Play("wait 22");
        Assert.False(splash.mainMenu.activeSelf);
        Play("wait 1");
        Assert.True(splash.mainMenu.activeSelf);
        Assert.False(splash.LoadingScreen.activeSelf);
        Application.LoadLevel("LoadingScreen");
        Play("wait 22");
        Assert.Equal(1, Application.loadedLevel);
        Play("wait 1");
        Assert.Equal(0, Application.loadedLevel);
    }

    [Fact]
    public void InterstitialsGoThroughTheAdapters()
    {
        CAHeyzapAdManager.interstitialFetched = false;
        ConsoliAds.Instance.ShowInterstitial(4);
        Assert.True(CAHeyzapAdManager.IsInterstitialAvailable());
        string shown = screen.ToString();
        // InRange checks that "shown" is printed and that it comes no later than "closed".
        Assert.InRange(shown.IndexOf("Interstitial shown: VUNGLE"), 0, shown.IndexOf("Ad closed: VUNGLE"));
        Assert.DoesNotContain("Ad clicked", shown);
        // The static flag is set only for the second call and reset at once, since later tests
        // share it.
        Vungle.callToActionClicked = true;
        ConsoliAds.Instance.ShowInterstitial(4);
        Vungle.callToActionClicked = false;
        Assert.Contains("Ad clicked: VUNGLE", screen.ToString());
        Play("background");
        // The buffer is cleared after going to the background, so any later "Interstitial shown"
        // could only come from the call made while backgrounded.
        screen.GetStringBuilder().Clear();
        ConsoliAds.Instance.ShowInterstitial(4);
        Play("foreground");
        Assert.DoesNotContain("Interstitial shown", screen.ToString());
    }
}
