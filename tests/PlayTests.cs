/*
 * Plays whole scenes through scripted input and checks snapshots of what was shown. Each test
 * builds a Script of timed steps and gives it to a HostRun, optionally with a starting scene,
 * preference text, a system language or an earlier run's folder. At steps name absolute times, and
 * Wait steps add time after the step before. Hand, Sweep, Line and the Press helper add input.
 * Each Look adds a snapshot, numbered from 0 in script order. Seen, Sees, Text and Looks read
 * those snapshots, keyed by object path or "sound …" and "light …" entries. Prefs and Output hold
 * the saved preferences text and the run's printed output.
 */
using System.Linq;
using Xunit;

/// <summary>Each part of the game played from the start, in the host, as a player would.</summary>
public class PlayTests
{
    /// <summary>
    /// Takes everything after "intensity " to the end of the line. Parsing uses the invariant
    /// culture so "0.75" reads as 0.75 whatever the machine's locale is. A line without that word
    /// throws instead of returning a value.
    /// </summary>
    static float Intensity(string line) => float.Parse(line.Split("intensity ")[1], System.Globalization.CultureInfo.InvariantCulture);
    /// <summary>
    /// Takes only the first space-separated token after "alpha ", so "… alpha 0.80 …" gives 0.8
    /// even when more fields follow.
    /// </summary>
    static float Alpha(string line) => float.Parse(line.Split("alpha ")[1].Split(' ')[0], System.Globalization.CultureInfo.InvariantCulture);

    [Fact]
    public void StartFadesTheLogoInAndOutThenLoadsTheMainMenu()
    {
        // The four looks fall in the fade-in (0.5 s), the fully shown logo (1.5 s), the fade-out
        // (2.6 s) and after the menu has loaded (3.2 s).
        var run = new HostRun(new Script().At(0.5f).Look().At(1.5f).Look().At(2.6f).Look().At(3.2f).Look());
        Assert.InRange(Alpha(run.Seen(0, "Canvas/Logo").Single()), 0.1f, 0.9f);
        Assert.Equal(1f, Alpha(run.Seen(1, "Canvas/Logo").Single()));
        Assert.InRange(Alpha(run.Seen(2, "Canvas/Logo").Single()), 0.1f, 0.9f);
        Assert.False(run.Sees(3, "Canvas/Logo"));
        Assert.True(run.Sees(3, "MainMenu/ClassicItem"));
    }

    [Fact]
    public void MainMenuFadesInGrowsItsItemsAndShowsTheSavedBestsAndSwords()
    {
        // Starts in the menu with stored bests and sword data, so the ranks and rack are filled
        // from prefs rather than defaults. The second look comes 1.2 s after the first.
        var run = new HostRun(new Script().Wait(0.2f).Look().Wait(1.2f).Look(), "MainMenu",
            "ClassicScore=120;50\nTimeScore=33\nSwordInfo=1;1;0#2;3;-1#3;0;2#4;0;3#5;0;4\n");
        Assert.InRange(Alpha(run.Seen(0, "Fade").Single()), 0.5f, 0.99f);
        Assert.Equal(0f, Alpha(run.Seen(1, "Fade").Single()));
        Assert.Contains("scale 1.60", run.Seen(1, "MainMenu/TimeItem").Single());
        // The shown best is the first, highest entry of "120;50". FreeBest shows 0 because no
        // FreeScore key is stored.
        Assert.Equal("120", run.Text(1, "MainMenu/HeroRanks/ClassicBest"));
        Assert.Equal("33", run.Text(1, "MainMenu/HeroRanks/TimeBest"));
        Assert.Equal("0", run.Text(1, "MainMenu/HeroRanks/FreeBest"));
        Assert.True(run.Sees(1, "RightHandPoint/Normal1/DaoRen"));
        Assert.True(run.Sees(1, "SwordCarrier/SwordArea0/Sword"));
        Assert.True(run.Sees(1, "sound GameManager/MenuBGMusic"));
    }

    [Fact]
    public void ClassicRoundScoresSlicesAndEndsOnTheThirdLanding()
    {
        // The only swing is at 8.2 s, so every other fruit in the round goes unsliced. By 18.5 s
        // the round is over, and its single point is a new record that is saved.
        var script = new Script().StartRound(-0.4f).At(8.2f).Sweep(0.15f, 0.9f, 2.26f, 1.5f).At(14f).Look().At(18.5f).Look();
        var run = new HostRun(script);
        Assert.Equal("1", run.Text(0, "InGameUI/ClassicInfo/Score"));
        Assert.True(run.Sees(0, "ClassicInfo/HP0"));
        Assert.True(run.Sees(0, "ClassicInfo/HPEmpty1"));
        Assert.True(run.Sees(0, "ClassicInfo/HPEmpty2"));
        // ContainsKey is stricter than Sees: HP1 must be absent from the snapshot entirely, not
        // just hidden.
        Assert.False(run.Looks[0].ContainsKey("InGameUI/ClassicInfo/HP1"));
        Assert.Equal("1", run.Text(1, "InGameUI/GameResult/Leaderboard/DataGrid/Score0"));
        Assert.True(run.Sees(1, "sound GameManager/NewRecordAudio"));
        Assert.Contains("ClassicScore=1", run.Prefs);

        // The same swing moved to 10.26 s hits a bomb instead. The explosion ends the classic
        // round at once.
        var bombed = new HostRun(new Script().StartRound(-0.4f).At(10.26f).Sweep(0.15f, 0.9f, 2.26f, 1.5f).Look());
        Assert.True(bombed.Sees(0, "sound Explosion"));
        Assert.True(bombed.Sees(0, "InGameUI/ClassicInfo/HP1"));
        Assert.True(bombed.Sees(0, "GameResult/GameOverTitle"));
    }

    /// <summary>The time round's first two waves each throw three fruit from one pipe: one swing slices each.</summary>
    static Script TwoCombos() => new Script().StartRound(0.4f).At(8.2f).Sweep(0.15f, 0.9f, 2.26f, 1.5f).Look().At(10.24f).Sweep(-0.15f, 0.9f, 2.26f, 1.5f).Look();

    [Fact]
    public void TimeRoundCountsDownCostsTenForABombBeepsAndEndsAtZero()
    {
        // TwoCombos supplies looks 0 and 1, and the swing at 20.3 s hits a bomb. From about 8.2 s
        // (00:29) to 33.5 s the clock loses about 25 s and shows 00:04. That is inside the last
        // five seconds, where the beep plays.
        var run = new HostRun(TwoCombos().At(20.3f).Sweep(-0.45f, 0.9f, 2.3f, 1.5f).Look().At(33.5f).Look().At(40f).Look());
        Assert.Equal("00:29", run.Text(0, "InGameUI/TimeInfo/Time"));
        Assert.Equal("17", run.Text(1, "InGameUI/TimeInfo/Score"));
        Assert.Equal("7", run.Text(2, "InGameUI/TimeInfo/Score"));
        // Score 17 at look 1 minus the bomb's 10 gives the 7 shown here and saved as the time
        // best.
        Assert.Equal("-10", run.Text(2, "InGameUI/DeductionTip(Clone)/Num"));
        Assert.Equal("00:04", run.Text(3, "InGameUI/TimeInfo/Time"));
        Assert.True(run.Sees(3, "sound GameManager/Last5SAudio"));
        Assert.Equal("00:00", run.Text(4, "InGameUI/TimeInfo/Time"));
        Assert.True(run.Sees(4, "GameResult"));
        Assert.Contains("TimeScore=7", run.Prefs);
    }

    [Fact]
    public void FreeRoundLionLaunchesItsScheduleAndASlicedLianPuJetsPipeFruit()
    {
        // Looks at 11.5, 12.32 and 15.44 s catch the lion preparing, then an apple, then a
        // watermelon from its mouth. The swing at 19.1 s slices the LianPu. The looks at 19.92 and
        // 21.2 s show its fruit and then the end of the round.
        var script = new Script().StartRound(0f).At(11.5f).Look().At(12.32f).Look().At(15.44f).Look()
            .At(19.1f).Sweep(0.15f, 0.2f, 2f, 1.2f).At(19.92f).Look().At(21.2f).Look();
        var run = new HostRun(script);
        Assert.True(run.Sees(0, "sound FreeMode/Lion/LionPrepareAudio"));
        // The lion's fruit fly out of its mouth towards the player, off the pipes' line at z 1.5.
        string FromLion(int look, string name) => run.Seen(look, "ObjectPool/" + name).Single(l => !l.StartsWith("sound") && !l.Split(", ")[2].StartsWith("1.50)"));
        // Single throws unless exactly one such line exists, so these calls are the assertions.
        FromLion(1, "Apple");
        FromLion(2, "Watermelon");
        Assert.Equal("1", run.Text(3, "InGameUI/FreeInfo/Score"));
        // Pipe fruit peak under 1.9; the three jetted from the LianPu rise above it.
        var jetted = run.Seen(3, "ObjectPool/").Where(l => !l.StartsWith("sound") && float.Parse(l.Split(", ")[1], System.Globalization.CultureInfo.InvariantCulture) > 1.95f);
        // The height is the second comma-separated field of the position.
        Assert.Equal(3, jetted.Count());
        Assert.True(run.Sees(4, "GameResult/GameOverTitle"));
        Assert.Contains("FreeScore=1", run.Prefs);
    }

    [Fact]
    public void CombosAddTheirBonusAndChainedCombosRaiseTheFever()
    {
        // One swing through three fruit gives 3 points plus the "+3" combo bonus, which is the 6
        // at look 0. The second combo raises the score to 17 and starts the fever.
        var run = new HostRun(TwoCombos());
        Assert.Equal("6", run.Text(0, "InGameUI/TimeInfo/Score"));
        Assert.Equal("+3", run.Text(0, "InGameUI/ComboTip(Clone)/Num"));
        Assert.True(run.Sees(0, "sound GameManager/ComboAudio1"));
        Assert.Equal("17", run.Text(1, "InGameUI/TimeInfo/Score"));
        Assert.Contains("scale 1.50", run.Seen(1, "ComboFever/Fever0").Single());
        Assert.True(run.Sees(1, "sound GameManager/ComboAudio2"));
    }

    [Fact]
    public void DoubleScoreFrozenBlueberryAndPartyTakeEffectWhenSliced()
    {
        // Slicing the double-score item gives 2, and the blueberry sliced at 14.3 s gives 4. From
        // 16 s to 18 s two seconds pass but the clock drops only one, because frozen time runs at
        // half speed.
        var script = new Script().StartRound(0.4f).At(12.26f).Sweep(0.15f, 0.9f, 2.26f, 1.5f).Look()
            .At(14.3f).Sweep(0.15f, 0.9f, 2.26f, 1.5f).At(16f).Look().At(18f).Look();
        var run = new HostRun(script);
        Assert.Equal("2", run.Text(0, "InGameUI/TimeInfo/Score"));
        Assert.True(run.Sees(0, "Effects/DoubleScoreEffect"));
        Assert.True(run.Sees(0, "DoubleScoreTip(Clone)"));
        Assert.Equal("4", run.Text(1, "InGameUI/TimeInfo/Score"));
        Assert.True(run.Sees(1, "Effects/FreezeEffect"));
        Assert.True(run.Sees(1, "FreezeTip(Clone)"));
        Assert.Equal("00:22", run.Text(1, "InGameUI/TimeInfo/Time"));
        Assert.Equal("00:21", run.Text(2, "InGameUI/TimeInfo/Time"));

        // The first swing slices an add-time item, so the clock reads 00:22. After the party item
        // is sliced at 18.42 s, the clock still reads 00:21 at 21 s, because the timer is held
        // during the party.
        var party = new HostRun(new Script().StartRound(0.4f).At(16.38f).Sweep(0.15f, 0.9f, 2.26f, 1.5f).Look()
            .At(18.42f).Sweep(0.15f, 0.9f, 2.26f, 1.5f).Look().At(21f).Look());
        Assert.Equal("00:22", party.Text(0, "InGameUI/TimeInfo/Time"));
        Assert.True(party.Sees(0, "AddTimeTip(Clone)"));
        Assert.True(party.Sees(1, "Effects/PartyEffect"));
        Assert.True(party.Sees(1, "PartyTip(Clone)"));
        Assert.Equal("00:21", party.Text(1, "InGameUI/TimeInfo/Time"));
        Assert.Equal("00:21", party.Text(2, "InGameUI/TimeInfo/Time"));
    }

    [Fact]
    public void ASidewaysSwingFlicksAFruitAndAThrustImpalesOneUntilGameOver()
    {
        var flick = new Script().StartRound(0.4f).At(8.4f);
        // The hand crosses from x -0.3 to 0.5 at a fixed height and depth, 0.03 per 0.02 s step.
        // This moves sideways with no slicing edge, so the apple is knocked to x 0.30 and nothing
        // is scored.
        for (float x = -0.3f; x <= 0.5f; x += 0.03f) flick.Hand("right", x, 1.86f, 0.9f).Wait(0.02f);
        var flicked = new HostRun(flick.Look());
        Assert.Equal("0", flicked.Text(0, "InGameUI/TimeInfo/Score"));
        Assert.StartsWith("ObjectPool/Apple(Clone) (0.30,", flicked.Seen(0, "ObjectPool/Apple").Single());
        Assert.True(flicked.Sees(0, "Normal0/ImpactFruitAudio"));

        var thrust = new Script().StartRound(-0.4f).At(8.36f);
        // The hand pushes forward along z in 0.05 steps. The apple ends up parented under the
        // hand's collider at z 1.65, and it stays there at 12 s until the game-over look shows it
        // gone.
        for (float z = 0f; z <= 0.8f; z += 0.05f) thrust.Hand("right", 0.15f, 1.86f, z).Wait(0.02f);
        var impaled = new HostRun(thrust.Wait(0.1f).Look().At(12f).Look().At(15.8f).Look());
        const string skewered = "OVRCameraRig/RightHandAnchor/RightHandPoint/Normal0/Colliders/Apple(Clone)";
        Assert.Contains("(0.15, 1.86, 1.65)", impaled.Looks[0][skewered]);
        Assert.Contains("(0.15, 1.86, 1.65)", impaled.Looks[1][skewered]);
        Assert.True(impaled.Sees(2, "GameResult"));
        Assert.False(impaled.Looks[2].ContainsKey(skewered));
    }

    [Fact]
    public void GameOverShowsTheWindowAroundALowRankAndRetryAndExitWork()
    {
        // No fruit are sliced, so the result at 19.6 s shows 0. The hand then visits the point at
        // x -0.4 and leaves it, and a new round is launching by 24 s. At 36 s the point at x 0.4
        // leads back to the menu by 41 s.
        var script = new Script().StartRound(-0.4f).At(19.6f).Look()
            .Hand("right", -0.4f, 1.3f, 0.25f).Wait(0.1f).Hand("right", 0.3f, 1f, 0.1f).At(24f).Look()
            .At(36f).Hand("right", 0.4f, 1.3f, 0.25f).Wait(0.1f).Hand("right", 0.3f, 1f, 0.1f).At(41f).Look();
        var run = new HostRun(script, prefs: "ClassicScore=90;80;70;60;50;40;30;20;10\n");
        const string grid = "InGameUI/GameResult/Leaderboard/DataGrid/";
        // With nine stored scores, 0 is rank 10 of 10. The board shows rank 1, then ranks 6 to 10,
        // and leaves the seventh row empty. Mine is row 5, at full alpha, while the others show
        // 0.80.
        Assert.Equal(new[] { "1", "6", "7", "8", "9", "10", "" }, Enumerable.Range(0, 7).Select(i => run.Text(0, grid + "Rank" + i)));
        Assert.Equal("0", run.Text(0, grid + "Score5"));
        Assert.Contains("alpha 1.00", run.Looks[0][grid + "Rank5"]);
        Assert.Contains("alpha 0.80", run.Looks[0][grid + "Rank4"]);
        Assert.False(run.Sees(0, "NewRecordAudio"));
        Assert.True(run.Sees(1, "sound ClassicMode/GuanZi4/LaunchAudio1"));
        Assert.False(run.Sees(1, "GameResult"));
        Assert.True(run.Sees(2, "MainMenu/ClassicItem"));
        Assert.True(run.Sees(2, "sound GameManager/MenuBGMusic"));
    }

    /// <summary>
    /// Appends to the given script itself and returns it, so calls chain and later steps start
    /// after the last wait.
    /// </summary>
    static Script Press(Script script, params string[] buttons)
    {
        // Each press waits out the pause panel's 0.15 s opening.
        foreach (var b in buttons) script.Line("press " + b).Wait(0.2f);
        return script;
    }

    [Fact]
    public void PauseStopsTimeAndItsButtonsResumeRestartQuitTheRoundOrTheGame()
    {
        var script = new Script().StartRound(0.4f).At(9f);
        // Back opens the pause panel with Button0 selected. The clock reads 00:28 both 0.1 s and
        // 1.1 s later, so time is stopped.
        Press(script, "back").Wait(0.1f).Look().Wait(1f).Look();
        // Touchpad on Button0 resumes, and 1.3 s later the clock has moved to 00:27.
        Press(script, "touchpad").Wait(1.3f).Look();
        // Selecting Button1 restarts the round. After 4 s the clock reads 00:28 again, which is a
        // fresh round's clock.
        Press(script, "back", "swipedown", "touchpad").Wait(4f).Look();
        // Button2 leaves the round and returns to the main menu.
        Press(script, "back", "swipedown", "swipedown", "touchpad").Wait(3.6f).Look();
        // The menu's pause panel has no Button1, so one swipe moves from Button0 to Button2.
        // Touchpad there ends the program, and "quit" is the last thing printed.
        Press(script, "back", "swipedown").Look();
        Press(script, "touchpad").Look();
        var run = new HostRun(script);
        const string panel = "OVRCameraRig/CenterEyeAnchor/PausePanel/";
        Assert.Contains("alpha 1.00", run.Looks[0][panel + "Button0/Title"]);
        Assert.True(run.Sees(0, panel + "Button0/Selected"));
        Assert.Equal("00:28", run.Text(0, "InGameUI/TimeInfo/Time"));
        Assert.Equal("00:28", run.Text(1, "InGameUI/TimeInfo/Time"));
        Assert.Equal("00:27", run.Text(2, "InGameUI/TimeInfo/Time"));
        Assert.Contains("alpha 0.00", run.Looks[2][panel + "Button0/Title"]);
        Assert.Equal("00:28", run.Text(3, "InGameUI/TimeInfo/Time"));
        Assert.True(run.Sees(4, "MainMenu/ClassicItem"));
        Assert.True(run.Sees(5, panel + "Button2/Selected"));
        Assert.False(run.Sees(5, panel + "Button1"));
        Assert.EndsWith("quit", run.Output.Trim());
    }

    [Fact]
    public void TheGripPutsTheHeldSwordOnItsRackSlotAndTakesItBack()
    {
        // At 4.5 s the right hand goes to x -0.6, the position GrabTests computes for rack slot 0.
        // The first grip puts the held sword on the rack, and a second grip after release takes it
        // back.
        var script = new Script().Wait(4.5f).Hand("right", -0.6f, 0.6f, 0.4f).Wait(0.1f).Line("grip right 1").Wait(0.1f).Look();
        script.Line("grip right 0").Wait(0.1f).Line("grip right 1").Wait(1.2f).Look();
        var run = new HostRun(script, "MainMenu");
        Assert.True(run.Sees(0, "SwordCarrier/SwordArea0/Sword"));
        Assert.False(run.Sees(0, "RightHandPoint/Normal0"));
        Assert.True(run.Sees(1, "SwordCarrier/SwordArea0/Empty"));
        Assert.True(run.Sees(1, "RightHandPoint/Normal0/DaoRen"));
        Assert.Contains("SwordInfo=1;3;-1#2;0;1", run.Prefs);
    }

    [Fact]
    public void TheTenthPlayUnlocksNormal1AndTheRackPlaysItsUnlock()
    {
        // Nine stored plays plus this round make ten. After quitting at 8.5 s, the menu still
        // shows Area1's lock at 11.6 s, and the unlock has removed it by 13.5 s.
        var script = new Script().StartRound(-0.4f).At(8.5f);
        Press(script, "back", "swipedown", "swipedown", "touchpad").At(11.6f).Look().At(13.5f).Look();
        var run = new HostRun(script, prefs: "TotalPlayNum=9\n");
        Assert.True(run.Sees(0, "SwordCarrier/SwordArea1/Lock"));
        Assert.False(run.Sees(1, "SwordCarrier/SwordArea1/Lock"));
        Assert.Contains("SwordInfo=1;3;-1#2;1;1", run.Prefs);
    }

    [Fact]
    public void TheFirstRunOnAChineseSystemStoresChineseAndEverythingFollowsTheStoredLanguage()
    {
        var look = new Script().Wait(1.5f).Look();
        // No Language key is stored, so the system locale zh_CN decides and the choice is written
        // as Language=1.
        var chinese = new HostRun(look, "MainMenu", language: "zh_CN.UTF-8");
        Assert.Equal("经典模式", chinese.Text(0, "MainMenu/ClassicLabel"));
        Assert.Contains("sprite Chinese", chinese.Looks[0]["MainMenu/TitleImage"]);
        Assert.True(chinese.Sees(0, "MainMenu/TitleArt/Chinese"));
        Assert.False(chinese.Sees(0, "MainMenu/TitleArt/English"));
        Assert.Contains("Language=1", chinese.Prefs);

        // Switched in play, the menu follows once it shows again: a round, then its quit button.
        var switched = Press(new Script().Wait(1.5f).Look().Line("language Chinese").StartRound(-0.4f).At(9f),
            "back", "swipedown", "swipedown", "touchpad").Wait(3.6f).Look();
        // A stored Language=0 outweighs the Chinese system locale. The "language Chinese" line
        // changes only the stored choice, and the menu shows Chinese once it is shown again after
        // the round.
        var stored = new HostRun(switched, "MainMenu", "Language=0\n", "zh_CN.UTF-8");
        Assert.Equal("Classic", stored.Text(0, "MainMenu/ClassicLabel"));
        Assert.Contains("sprite English", stored.Looks[0]["MainMenu/TitleImage"]);
        Assert.True(stored.Sees(0, "MainMenu/TitleArt/English"));
        Assert.Equal("经典模式", stored.Text(1, "MainMenu/ClassicLabel"));
        Assert.Contains("sprite Chinese", stored.Looks[1]["MainMenu/TitleImage"]);
    }

    [Fact]
    public void BestsAndCountersLastFromRunToRun()
    {
        var first = new HostRun(new Script().StartRound(-0.4f).At(8.2f).Sweep(0.15f, 0.9f, 2.26f, 1.5f).At(19f));
        // Reusing the first run's folder carries its prefs file over, so the best and play count
        // survive the restart.
        var second = new HostRun(new Script().Wait(1.5f).Look(), "MainMenu", folder: first.Folder);
        Assert.Equal("1", second.Text(0, "MainMenu/HeroRanks/ClassicBest"));
        Assert.Contains("TotalPlayNum=1", second.Prefs);
        Assert.Contains("ClassicScore=1", second.Prefs);
    }

    [Fact]
    public void EyeCamerasGetTheirClearFlagsColourAndClipPlanesAtStart()
    {
        // Checked in the first 0.02 s, so the settings must be applied at start, not later.
        var run = new HostRun(new Script().Wait(0.02f).Look(), "MainMenu");
        foreach (var eye in new[] { "OVRCameraRig/CenterEyeAnchor/LeftEye", "OVRCameraRig/CenterEyeAnchor/RightEye" })
            Assert.EndsWith("SolidColor RGBA(0.05, 0.05, 0.10, 1.00) clip 0.05..200.00", run.Looks[0][eye]);
    }

    [Fact]
    public void Fire1BurnsTheThreeFusesToTheirExplosionsAndFire2ResetsThem()
    {
        // The fuses burn in order: short by 1.2 s, medium by 4.2 s, long by 8.2 s, each while the
        // next bomb is still there. By 9.5 s the long fuse's light has faded to 0. Fire2 then
        // brings the bomb back with no explosion shown.
        var script = Press(new Script(), "fire1").At(1.2f).Look().At(4.2f).Look().At(8.2f).Look().At(9.5f).Look();
        var run = new HostRun(Press(script, "fire2").Look(), "BombDemo");
        Assert.True(run.Sees(0, "Bomb_ShortFuse/BombExplode"));
        Assert.True(run.Looks[0].ContainsKey("Bomb_MediumFuse/Bomb"));
        Assert.True(run.Sees(1, "Bomb_MediumFuse/BombExplode"));
        Assert.True(run.Looks[1].ContainsKey("Bomb_LongFuse/Bomb"));
        Assert.True(run.Sees(2, "Bomb_LongFuse/BombExplode"));
        Assert.True(run.Sees(2, "sound Bomb_LongFuse/ExplodeAudio"));
        Assert.InRange(Intensity(run.Looks[2]["light Bomb_LongFuse/ExplodeLight"]), 0.1f, 1.49f);
        Assert.Equal(0f, Intensity(run.Looks[3]["light Bomb_LongFuse/ExplodeLight"]));
        Assert.True(run.Looks[4].ContainsKey("Bomb_LongFuse/Bomb"));
        Assert.False(run.Sees(4, "BombExplode"));
    }

    [Fact]
    public void ADragOutsideTheTopLeftCornerOrbitsTheCameraWithItsPitchHeld()
    {
        // The first drag changes neither the camera nor the cursor, and the next ones do. A 5° yaw
        // moves the camera along a circle of radius 10: 10·sin 5° ≈ 0.87 and 10·cos 5° ≈ 9.96. The
        // third drag ends with pitch 80. The cursor shows again once a look has no drag before it.
        var script = new Script().Line("mouse 0 100 600 5 0").Wait(0.02f).Look()
            .Line("mouse 0 600 400 1 0").Wait(0.02f).Look()
            .Line("mouse 0 600 400 0 -100").Wait(0.02f).Look()
            .Wait(0.02f).Look();
        var run = new HostRun(script, "BombDemo");
        Assert.Contains("(0.00, 2.00, -10.00) rotation (-0.00, 0.00, -0.00)", run.Looks[0]["Main"]);
        Assert.False(run.Looks[0].ContainsKey("cursor hidden"));
        Assert.Contains("(-0.87, 0.50, -9.96) rotation (-0.00, 5.00, -0.00)", run.Looks[1]["Main"]);
        Assert.True(run.Looks[1].ContainsKey("cursor hidden"));
        Assert.Contains("rotation (80.00, 5.00, 0.00)", run.Looks[2]["Main"]);
        Assert.False(run.Looks[3].ContainsKey("cursor hidden"));
    }
}
