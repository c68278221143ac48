/*
 * Drives the host with text events and checks the status or layout line that the last event
 * returns. Begin builds scene 0 only once, so each test's Start just sets screen and platform
 * before loading levels. Menu state, script statics, Time and PlayerPrefs carry over between
 * tests, so tests reset what they rely on, such as RateMeScreenReminder, before asserting.
 */
using UnityEngine;
using Xunit;

// The game's statics live for the whole run, as in Unity, so every test drives the one host in
// example/ with a user's events, from one class that never runs two tests at once.
public class GameTests
{
    // Screen and platform for the scenes the test loads; a rate-us prompt left open is closed.
    static void Start(params string[] args)
    {
        Host.Begin(args);
        Host.Menu().RateUsScreen.SetActive(false);
    }

    static string Do(params string[] events)
    {
        // With no events this stays null.
        string status = null;
        foreach (string e in events)
        {
            status = Host.Do(e);
        }
        return status;
    }

    [Fact]
    public void FinishShowsWinScreenAndGroundShowsRestartScreen()
    {
        Start();
        // The trailing " |" proves WinScreen is the only active screen, since several would be
        // comma-joined.
        Assert.Contains("screens: WinScreen |", Do("load 3", "finish"));
        Assert.Contains("screens: none", Do("load 4"));
        Assert.Contains("screens: RestartScreen |", Do("crash"));
    }

    [Fact]
    public void EndScreenRules()
    {
        Start();
        // A crash after finishing leaves the win screen in place.
        Assert.Contains("screens: WinScreen |", Do("load 3", "finish", "crash"));
        Assert.Contains("screens: WinScreenLastLevel", Do("load 20", "finish"));
        Assert.DoesNotContain("RestartScreen", Do("load 4", "crash", "load 0"));
        Assert.DoesNotContain("WinScreen", Do("load 3", "finish", "load 21"));
    }

    [Fact]
    public void MenuButtonsLoadLevelsWithOneMenuForTheRun()
    {
        Start();
        Assert.StartsWith("level 3 | screens: none", Do("load 3", "crash", "press Restart"));
        Assert.StartsWith("level 4 ", Do("press LoadNextLevel"));
        // After level 20, the next level is the select screen, 21.
        Assert.StartsWith("level 21 ", Do("load 20", "press LoadNextLevel"));
        Assert.StartsWith("level 21 ", Do("load 8", "press LoadLevelSelectScreen"));
        // After several loads, exactly one object still carries the menu.
        Assert.Single(GameObject.all, o => o.GetComponent(typeof(inGameMenuManagerNew)) != null);
    }

    [Fact]
    public void RateUsPromptOpensOnFifthLevelsUntilAnswered()
    {
        Start("1024", "768", "android");
        // Both the menu field and the stored preference are zeroed, because earlier tests may have
        // answered the prompt.
        Host.Menu().RateMeScreenReminder = 0;
        PlayerPrefs.SetInt("RateMeScreenReminder", 0);
        Assert.Contains("screens: RateUsScreen", Do("load 5"));
        Assert.Contains("screens: none", Do("press RemindMelater"));
        Assert.Contains("screens: RateUsScreen", Do("load 10"));
        Assert.Contains("RateMeScreenReminder: 1", Do("press NoThanks"));
        Assert.Contains("screens: none", Do("load 15"));

        Host.Menu().RateMeScreenReminder = 0;
        PlayerPrefs.SetInt("RateMeScreenReminder", 0);
        Do("load 5");
        string answered = Do("press RateMe");
        Assert.Contains("screens: none", answered);
        // RateMe goes through OpenURL, which records lastURL, and stores 1.
        Assert.Contains("url: " + Host.Menu().StoreLink + " | RateMeScreenReminder: 1", answered);
        Assert.Contains("screens: none", Do("load 10"));

        // A desktop build has removed the mobile controls: an answer still holds.
        Start();
        Host.Menu().RateMeScreenReminder = 0;
        PlayerPrefs.SetInt("RateMeScreenReminder", 0);
        Assert.Contains("RateMeScreenReminder: 1", Do("load 5", "wait 1", "press NoThanks"));
    }

    [Fact]
    public void LevelLabelAndTutorial()
    {
        Start();
        // Time.time only accumulates, so these waits count from the load: the tutorial is still
        // shown 4 s in and gone by 5 s.
        Assert.Contains("label: LEVEL 1 | tutorial: tutorial |", Do("load 1", "wait 4"));
        Assert.Contains("tutorial: none", Do("wait 1"));
        Assert.Contains("label: LEVEL 2 | tutorial: none", Do("load 2"));
        Start("1024", "768", "iphone");
        Assert.Contains("tutorial: tutorial_touch", Do("load 1"));
    }

    [Fact]
    public void MainMenuBackgroundClickAndEscape()
    {
        Start("800", "600");
        // The point (790, 590) lies inside the 800×600 screen, while (900, 700) lies outside it.
        Assert.StartsWith("level 21 ", Do("load 0", "mouse 790 590", "click"));
        Assert.StartsWith("level 0 ", Do("load 0", "mouse 900 700", "click"));
        Assert.EndsWith("quit: yes", Do("escape"));
    }

    [Fact]
    public void MobileControlsScaleToScreenAndLeaveDesktop()
    {
        Start("2048", "1536", "android");
        string layout = Do("load 3", "layout");
        // With width 2048, brake ends at 1757 + 220 = 1977, which is 71 px from the right edge.
        Assert.Contains("brake x 1757 y 300 w 220 h 240", layout);
        Assert.Contains("throttle x 1757 y 40 w 220 h 240", layout);
        Assert.Contains("left x 30 y 44 w 240 h 240", layout);
        Assert.Contains("undo x 1817 y 1341 w 190 h 190", layout);
        Assert.Contains("esc x 15 y 1341 w 190 h 190", layout);
        Start("1024", "768");
        Assert.Equal("no mobile controls", Do("load 3", "layout"));
    }

    [Fact]
    public void TouchOnUndoReloadsAndOnEscLeaves()
    {
        Start("1024", "768", "android");
        // The touch lands in undo's area, and the level reloads with its screens cleared.
        Assert.StartsWith("level 7 | screens: none", Do("load 7", "crash", "touch 950 700"));
        Assert.StartsWith("level 0 ", Do("load 7", "touch 20 700"));
    }
}
