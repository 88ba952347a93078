/*
 * Runs the game headless through Program.Run with a script of player actions and captures
 * everything it prints. It then inspects the scene it ended in through Engine.Find and the shared
 * GameManager.Instance and DMAD.Instance objects. Play is the one entry point: it redirects
 * Console.Out, feeds the actions, restores the console and clears the ad flag. PlayScene prefixes
 * Play's actions with the route to the play scene and the first N tool sequences from Tools. The
 * tests assert on printed log lines, object visibility, positions, sprite alpha, sorting orders
 * and scales.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine stand-in is static: one game at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test plays the game from the main menu through the example's actions, as a player types
// them, then reads what it printed and the objects of the scene it ended in.
public class GameTests
{
    /// <summary>
    /// Opens hand selection, picks the right hand and goes on; with no tools played, this leaves
    /// the run at the start of the play scene.
    /// </summary>
    static readonly string[] ToPlayScene = { "tap LevelSelection", "tap RightHand", "tap OnNext" };

    // Each hand-care tool played to its end, in the order they hand on.
    static readonly string[][] Tools =
    {
        new[] { "press SpongeScript", "move SpongeEnd1", "move SpongeEnd2", "move SpongeEnd3", "move SpongeEnd4", "move SpongeEnd5", "release", "wait 1.5" },
        new[] { "press DragDirtCleaner", "move Dirt1", "wait 1.3", "move Dirt2", "wait 1.3", "move Dirt3", "wait 1.3", "move Dirt4", "wait 1.3", "move Dirt5", "wait 1.3", "release", "wait 1.5" },
        new[] { "press DragLazer", "move Germ1", "wait 1", "move Germ2", "wait 1", "move Germ3", "wait 1", "release", "wait 1.5" },
        new[] { "press DragTissue", "move Water", "wait 3.5", "release", "wait 1.5" },
        new[] { "press ManiCureMachine", "move ManicurePointer", "release", "wait 5.5" },
        new[] { "press TubeDrag", "move TubePointer", "release", "wait 4.5" },
        new[] { "press TattooMachine", "move MachineEnd1", "move MachineEnd2", "move MachineEnd3", "move MachineEnd4", "move MachineEnd5", "release", "wait 1.5" },
    };

    /// <summary>
    /// Joins the actions with newlines, so each action reaches Program.Run as one input line, and
    /// returns all console output written during the run.
    /// </summary>
    static string Play(params string[] actions)
    {
        // Kept so the finally block can put back the writer that was active before the run.
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        try
        {
            // Runs the game with the scripted actions; with no actions it still prints the main
            // menu's entry logs, as the first test shows.
            Program.Run(new StringReader(string.Join("\n", actions)));
        }
        finally
        {
            // Restored in finally, so a run that throws still hands the console back to later
            // tests.
            Console.SetOut(console);
            // Some tests set Ready to true to get the ad-shown paths; clearing it here stops that
            // from leaking into every later run.
            DMAD.Instance.Ready = false;
        }
        return output.ToString();
    }

    // The play scene with its first TOOLS tools played through, then the actions.
    static string PlayScene(int tools, params string[] actions)
    {
        // Example: PlayScene(2, "x") sends the 3 actions of ToPlayScene, then the sponge's 8 and
        // the dirt cleaner's 13 actions, then "x": 25 lines in all.
        return Play(ToPlayScene.Concat(Tools.Take(tools).SelectMany(t => t)).Concat(actions).ToArray());
    }

    /// <summary>
    /// The Assert.Null checks below rely on this returning null for an object that is gone from the
    /// scene.
    /// </summary>
    static GameObject Find(string name) { return Engine.Find(name); }
    /// <summary>
    /// activeSelf is the object's own flag, so a child counts as shown even while its parent is
    /// hidden.
    /// </summary>
    static bool Shown(string name) { return Find(name).activeSelf; }
    static Vector3 Position(string name) { return Find(name).transform.position; }
    /// <summary>
    /// Requires a tk2dSprite on the object; the tests use it for fades.
    /// </summary>
    static float Alpha(string name) { return Find(name).GetComponent<tk2dSprite>().color.a; }

    /// <summary>
    /// Takes the direct children of LIST in order, keeps the active ones and requires exactly one,
    /// named CHILD; grandchildren are not checked.
    /// </summary>
    static void OnlyShown(string list, string child)
    {
        Transform parent = Find(list).transform;
        Assert.Equal(new[] { child }, Enumerable.Range(0, parent.childCount).Select(i => parent.GetChild(i).gameObject).Where(o => o.activeSelf).Select(o => o.name));
    }

    [Fact]
    public void MainMenuLogsItsEntryAndShowsLoadingOnlyWhenAnAdIsShown()
    {
        // Ready is false here, because Play clears it after every run, so no ad shows and Loading
        // stays hidden.
        string output = Play();
        Assert.Contains("Firebase: MainMenu\nAnalytics: Level_0\n", output);
        Assert.False(Shown("Loading"));
        // Set before the second run so the menu sees an ad ready; Play clears it again afterwards.
        DMAD.Instance.Ready = true;
        Play();
        Assert.True(Shown("Loading"));
    }

    [Fact]
    public void PlayLoadsHandSelection()
    {
        // Tapping LevelSelection must print the scene load; finding SelectionHand confirms hand
        // selection is the scene the run ended in.
        Assert.Contains("LoadScene 2", Play("tap LevelSelection"));
        Assert.NotNull(Find("SelectionHand"));
    }

    [Fact]
    public void SoundButtonsMuteAndUnmuteTheMusic()
    {
        // One tap mutes both the music source and the GameManager flag and swaps which sound
        // button is shown.
        Play("tap Soundoff");
        Assert.True(Find("BgSound").GetComponent<AudioSource>().mute);
        Assert.True(GameManager.Instance.isMute);
        Assert.True(Shown("SoundOffButton"));
        Assert.False(Shown("MusicButton"));
        // The unmute check taps both buttons in one run instead of relying on the previous run's
        // state.
        Play("tap Soundoff", "tap SoundOn");
        Assert.False(Find("BgSound").GetComponent<AudioSource>().mute);
        Assert.False(GameManager.Instance.isMute);
        Assert.False(Shown("SoundOffButton"));
        Assert.True(Shown("MusicButton"));
    }

    [Fact]
    public void EscapeTogglesTheExitPanelWhichClosesOrQuits()
    {
        Play("key Escape");
        Assert.True(Shown("ExitMenu"));
        // Each way of closing gets its own run, which first opens the panel with Escape.
        foreach (string close in new[] { "key Escape", "tap NOButton", "tap ExitPanel" })
        {
            Play("key Escape", close);
            Assert.False(Shown("ExitMenu"));
        }
        // The output must end with Quit, so the LevelSelection tap after Exit adds no further
        // printed line.
        string output = Play("tap Exit", "tap LevelSelection");
        Assert.EndsWith("Quit\n", output);
    }

    [Fact]
    public void MenuLinksOpenTheStoreAndFacebookAddresses()
    {
        // Each link must print its address; the first two are read from DMAD so the test follows
        // whatever it holds.
        string output = Play("tap RateUs", "tap MoreFun", "tap OpenFB");
        Assert.Contains("OpenURL: " + DMAD.Instance.RateUsUrl, output);
        Assert.Contains("OpenURL: " + DMAD.Instance.MoreFunUrl, output);
        Assert.Contains("OpenURL: https://www.facebook.com/samplestudio", output);
    }

    [Fact]
    public void HandSelectionAsksForAnAdAndLogsItsEntry()
    {
        string output = Play("tap LevelSelection");
        // Asserts the exact order: the ad request comes before the entry logs.
        Assert.Contains("Ad: interstitial 1 requested, none loaded\nFirebase: HandSelectionScene\nAnalytics: Level_1\n", output);
        // Next stays hidden until a hand is picked.
        Assert.False(Shown("NextButton"));
    }

    [Fact]
    public void PickingAHandRecordsItAndShowsItsTickAndNext()
    {
        Play("tap LevelSelection", "tap RightHand");
        // Hands is 1 for the right hand and 0 for the left; a later pick replaces the earlier one
        // and moves the tick.
        Assert.Equal(1, GameManager.Instance.Hands);
        Assert.True(Shown("TickRight") && !Shown("TickLeft") && Shown("NextButton"));
        Play("tap LevelSelection", "tap RightHand", "tap LefttHand");
        Assert.Equal(0, GameManager.Instance.Hands);
        Assert.True(Shown("TickLeft") && !Shown("TickRight"));
    }

    [Fact]
    public void HandSelectionGoesOnToPlayOrBackToTheMenu()
    {
        // Finding mainScript proves Next loaded the play scene; MainMenu proves Back returned to
        // the menu.
        Play("tap LevelSelection", "tap OnNext");
        Assert.NotNull(Find("mainScript"));
        Play("tap LevelSelection", "tap OnBack");
        Assert.NotNull(Find("MainMenu"));
    }

    [Fact]
    public void PlaySceneLogsTheChosenHandAndFindsOnlyThePolishAreas()
    {
        string output = PlayScene(0);
        Assert.Contains("Firebase: NailPolish+tattooMaking\nAnalytics: Level_1_1_3\nAd: interstitial 3", output);
        mainScript main = Find("mainScript").GetComponent<mainScript>();
        // Both lists hold the five polish objects in order; the tattoo areas join Colliders only
        // after the ring step.
        Assert.Equal(Enumerable.Range(1, 5).Select(i => "PolishMask" + i), main.Mask.Select(m => m.name));
        Assert.Equal(Enumerable.Range(1, 5).Select(i => "PolishEnd" + i), main.Colliders.Select(c => c.name));
    }

    [Fact]
    public void SpongeCountsEachAreaOnceAndHandsOnToTheDirtCleaner()
    {
        // SpongeEnd1 is moved over twice but counted once, so the bar holds 2 of 5 areas: 0.4.
        PlayScene(0, "press SpongeScript", "move SpongeEnd1", "move SpongeEnd1", "move SpongeEnd2", "release");
        Assert.Equal(1, Find("RightHand").GetComponent<tk2dSprite>().SortingOrder);
        Assert.Equal(0, Find("LeftHand").GetComponent<tk2dSprite>().SortingOrder);
        Assert.Equal(-1, Find("SoapEffect").GetComponent<tk2dSprite>().SortingOrder);
        Assert.False(Shown("SpongeMask1"));
        Assert.Equal(0.4f, Find("SpongePBarFill").transform.localScale.y, 3);
        Assert.Equal("(-0.60, -4.06, -0.44)", Position("SpongeScript").ToString());
        // With the full sponge sequence and its closing wait, the sponge is off at x = -8 and the
        // dirt cleaner is in place.
        PlayScene(1);
        Assert.True(Shown("StarPart") && !Shown("SpongeDepthMask"));
        Assert.Equal(0.05f, Position("DragDirtCleaner").x, 3);
        Assert.Equal(-8f, Position("SpongeScript").x, 3);
    }

    [Fact]
    public void DirtCleanerFillsEachDirtThenGoesOnceTheLaserIsIn()
    {
        // After one 1.3-second stay the first dirt has filled to nearly opaque, while the next is
        // still at zero.
        PlayScene(1, "press DragDirtCleaner", "move Dirt1", "wait 1.3", "release");
        Assert.True(Alpha("Dirt1") > 0.99f);
        Assert.Equal(0f, Alpha("Dirt2"));
        Assert.False(Shown("DirtPointer1"));
        Assert.True(Find("PbarFill").transform.localScale.y > 0);
        PlayScene(2);
        Assert.Null(Find("DragDirtCleaner"));
        Assert.Equal(0f, Position("DragLazer").x, 3);
    }

    [Fact]
    public void LaserFadesEveryGermThenLeavesAndIgnoresALatePress()
    {
        // Take(8) drops the laser's closing wait; a second press and release straight after the
        // last germ must not throw.
        string output = PlayScene(2, Tools[2].Take(8).Concat(new[] { "press DragLazer", "release" }).ToArray());
        Assert.DoesNotContain("Exception", output);
        Assert.True(Shown("BaloonPart") && Shown("DragTissue"));
        Assert.Null(Find("Gpointers"));
        PlayScene(3);
        Assert.Null(Find("germs"));
        Assert.Null(Find("DragLazer"));
    }

    [Fact]
    public void TissueWipesTheWaterAwayThenTheManicureMachineSlidesIn()
    {
        PlayScene(3, "press DragTissue", "move Water", "wait 1", "release");
        // One second into the wipe, the water's alpha must lie between 0.6 and 0.8.
        Assert.InRange(Alpha("Water"), 0.6f, 0.8f);
        PlayScene(4);
        Assert.Null(Find("Water"));
        Assert.Null(Find("DragTissue"));
        Assert.Equal(0f, Position("ManiCureMachine").x, 3);
    }

    [Fact]
    public void ManicureMachineRunsOnItsPointerWhileTheDustShrinks()
    {
        // Two seconds after release on its pointer the machine is running and the dust has shrunk
        // to about half.
        PlayScene(4, "press ManiCureMachine", "move ManicurePointer", "release", "wait 2");
        Assert.True(Shown("MediCureMachine") && Shown("MachineRunning"));
        Assert.InRange(Find("Dust").transform.localScale.x, 0.4f, 0.6f);
        PlayScene(5);
        Assert.False(Shown("MediCureMachine"));
        Assert.Equal(0f, Find("Dust").transform.localScale.x);
        Assert.Equal(-0.05f, Position("TubeDrag").x, 3);
        Assert.Equal(-8f, Position("ManiCureMachine").x, 3);
    }

    [Fact]
    public void InkTubePinnedOnItsPointerFillsTheWoundsThenHandsOn()
    {
        PlayScene(5, "press TubeDrag", "move TubePointer", "release", "wait 1");
        // Vector3.ToString prints two decimals, so the pinned position is compared as text.
        Assert.Equal("(2.60, -0.20, 0.00)", Position("TubeDrag").ToString());
        Assert.False(Shown("TubePointer"));
        Assert.InRange(Alpha("Wounds"), 0.2f, 0.4f);
        PlayScene(6);
        Assert.InRange(Alpha("Wounds"), 0.85f, 0.95f);
        Assert.Equal(1f, Find("TubeEffect").transform.localScale.x);
        Assert.Equal(-0.6f, Position("TattooMachine").x, 3);
    }

    [Fact]
    public void TattooMachineFadesTheBottleThenBringsThePolishPanel()
    {
        PlayScene(6, "press TattooMachine", "move MachineEnd1", "move MachineEnd2", "release");
        Assert.False(Shown("MachineMask1"));
        Assert.True(Alpha("TubeOnhand") < 1);
        Assert.Equal(0.4f, Find("MachinePBarFill").transform.localScale.y, 3);
        PlayScene(7);
        Assert.False(Shown("TubeOnhand") || Shown("MachineDepthMask"));
        Assert.Equal(-0.6f, Position("NailPanel").x, 3);
    }

    [Fact]
    public void ChoosingAPolishShowsItAndStartsThePolishAgainAfterABadButton()
    {
        // The "Buttons" argument is expected to print a FormatException and "5" an
        // ArgumentOutOfRangeException; the run goes on, and choosing 3 afterwards still works.
        string output = PlayScene(0, "tap onButtonClick 2", "press NailPolish", "move PolishEnd1", "release",
            "tap onButtonClick Buttons", "tap onButtonClick 5", "tap onButtonClick 3");
        Assert.Contains("FormatException", output);
        Assert.Contains("ArgumentOutOfRangeException", output);
        // After the last valid choice the polish is started again: only Polish3 is shown, the
        // first mask and collider are back and the nail count is zero.
        OnlyShown("NailSonHand", "Polish3");
        Assert.True(Shown("PolishMask1") && Shown("starPart"));
        Assert.True(Find("PolishEnd1").GetComponent<BoxCollider>().enabled);
        Assert.Equal(0, GameManager.Instance.nailCounter);
    }

    [Fact]
    public void PolishingCountsEachNailOnceThenShowsNextAndAnotherColourStartsAgain()
    {
        // PolishEnd1 is crossed twice but counts once, giving 2; Nexttattoo must not appear before
        // all five nails.
        PlayScene(0, "tap onButtonClick 1", "press NailPolish", "move PolishEnd1", "move PolishEnd1", "move PolishEnd2");
        Assert.Equal(2, GameManager.Instance.nailCounter);
        Assert.False(Shown("PolishMask1") || Shown("Nexttattoo"));
        PlayScene(0, "tap onButtonClick 1", "press NailPolish", "move PolishEnd1", "move PolishEnd2", "move PolishEnd3",
            "move PolishEnd4", "move PolishEnd5", "release", "wait 0.5", "tap onButtonClick 2", "press NailPolish", "move PolishEnd1");
        // After the first colour finished, a second colour and one nail give a count of 1 while
        // Nexttattoo stays shown.
        Assert.True(Shown("Nexttattoo"));
        Assert.Equal(1, GameManager.Instance.nailCounter);
        Assert.False(Shown("PolishMask1"));
        Assert.True(Shown("PolishMask2"));
    }

    [Fact]
    public void NailEffectPanelComesInAndShowsTheChosenEffect()
    {
        // The 1.2-second wait lets the effect panel finish sliding to x = -2.57.
        PlayScene(0, "tap AfterTattoonext", "wait 1.2", "tap OnNailSelect 3");
        Assert.False(Shown("PolishDepthMask") || Shown("NailPanel"));
        Assert.Equal(-2.57f, Position("NailEffectpanel").x, 3);
        OnlyShown("NailEffects", "Effect3");
        Assert.True(Shown("ButtonafetrnailEffect"));
        // Next after an effect hides the effect panel and its button and slides the ring panel to
        // x = -2.35.
        PlayScene(0, "tap AfterTattoonext", "tap OnNailSelect 3", "tap NextAfterNailEffect", "wait 1.2");
        Assert.False(Shown("NailEffectpanel") || Shown("ButtonafetrnailEffect"));
        Assert.Equal(-2.35f, Position("RingPanel").x, 3);
    }

    [Fact]
    public void RingIsChosenThenTheTattooPanelComesWithItsAreas()
    {
        PlayScene(0, "tap OnRingSelect 2");
        OnlyShown("Rings", "Ring2");
        Assert.True(Shown("RingNextButton"));
        PlayScene(0, "tap OnRingSelect 2", "tap NextAfterRing", "wait 1.2");
        Assert.False(Shown("RingPanel") || Shown("RingNextButton"));
        Assert.Equal(-2.76f, Position("TattooPanel").x, 3);
        // The ring step moves NailSonHand to z = -2 and adds the tattoo areas to the colliders.
        Assert.Equal(-2f, Position("NailSonHand").z);
        Assert.True(Shown("TattooDepthMask"));
        Assert.Contains(Find("mainScript").GetComponent<mainScript>().Colliders, c => c.name == "TattooEnd1");
    }

    [Fact]
    public void TattooToolShowsItsPointerWhileHeldAndTheCameraButtonAtTheEnd()
    {
        // While the tattoo machine is held its pointer is shown, and only the chosen tattoo is
        // active.
        PlayScene(0, "tap NextAfterRing", "tap OnTattooSelect 2", "press tattooMachine");
        Assert.True(Shown("tattooMachine") && Shown("TattooPointer"));
        OnlyShown("Tattoos", "Tattoo2");
        // Once all five tattoo areas are done, choosing another tattoo starts again from the first
        // mask and a zero count, while the camera button stays shown.
        PlayScene(0, "tap NextAfterRing", "tap OnTattooSelect 2", "press tattooMachine", "move TattooEnd1", "move TattooEnd2",
            "move TattooEnd3", "move TattooEnd4", "move TattooEnd5", "release", "wait 0.5", "tap OnTattooSelect 1");
        Assert.True(Shown("CameraButton") && Shown("TattooMask1"));
        Assert.Equal(0, GameManager.Instance.nailCounter);
    }

    [Fact]
    public void CameraButtonClearsTheSceneForThePhotoFrame()
    {
        // The camera button requests an ad, zeroes the loading bar's width, hides the listed
        // objects and shows CameraFrame.
        string output = PlayScene(0, "tap cameraButton");
        Assert.Contains("Ad: interstitial 4", output);
        Assert.Equal(0f, Find("LoadingBar").transform.localScale.x);
        Assert.False(new[] { "NailPolishApply", "tattooMask", "tattooMachine", "BackButton", "TattooPanel", "CameraButton", "Loading2" }.Any(Shown));
        Assert.True(Shown("CameraFrame"));
        DMAD.Instance.Ready = true;
        // With an ad ready, the same tap shows Loading2 as well.
        PlayScene(0, "tap cameraButton");
        Assert.True(Shown("Loading2"));
    }

    [Fact]
    public void EndPopupLeadsBackToHandSelectionAndBackButtonReplays()
    {
        PlayScene(0, "tap Next");
        Assert.True(Shown("NextScenePopup"));
        // Escape closes the end popup.
        PlayScene(0, "tap Next", "key Escape");
        Assert.False(Shown("NextScenePopup"));
        string[] polishOne = { "tap onButtonClick 1", "press NailPolish", "move PolishEnd1", "release" };
        // Yes after one polished nail zeroes the count and returns to hand selection.
        PlayScene(0, polishOne.Append("tap Yes").ToArray());
        Assert.Equal(0, GameManager.Instance.nailCounter);
        Assert.NotNull(Find("SelectionHand"));
        string output = PlayScene(0, polishOne.Append("tap backButton").ToArray());
        Assert.Equal(0, GameManager.Instance.nailCounter);
        // The back button reloads scene 3 and its entry logs; the run must end with those lines
        // followed by two lines reading 5.
        Assert.EndsWith("LoadScene 3\nFirebase: NailPolish+tattooMaking\nAnalytics: Level_1_1_3\nAd: interstitial 3 requested, none loaded\n5\n5\n", output);
    }

    [Fact]
    public void PlaySceneLinksOpenTheStoreAddresses()
    {
        string output = PlayScene(0, "tap RateUs", "tap MoreFun");
        // Each button prints its label before its address, in tap order, and nothing follows the
        // second address.
        Assert.EndsWith("RateUs\nOpenURL: " + DMAD.Instance.RateUsUrl + "\nMore Fun\nOpenURL: " + DMAD.Instance.MoreFunUrl + "\n", output);
    }
}
