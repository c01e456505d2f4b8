/*
 * Drives single game systems without a script. Every test first calls Game.Load, some with
 * preference text. Game.Play enters a mode and Game.Run advances time. The tests then read
 * component fields, static csGameSettings values and, by reflection, the private wave index.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class DataReaderTests
{
    [Fact]
    public void WaveLinesReadAsSettledRandomAndBackToWave()
    {
        Game.Load();
        var reader = Singleton<csDataReader>.Instance;
        // A settled wave names its fruit by launcher. A random wave lists random types. A
        // back-to-wave line carries a time and the wave to return to, with no fruit.
        var settled = reader.GetGameWaveInfo(SceneType.ClassicModel, 3);
        Assert.Equal(LaunchType.Settled, settled.m_LaunchType);
        Assert.Equal(new[] { (3, ObjectType.Banana), (5, ObjectType.Orange) }, settled.m_SettledFruitList.Select(f => (f.m_LauncherIndex, f.m_FruitType)));
        var random = reader.GetGameWaveInfo(SceneType.TimeModel, 9);
        Assert.Equal(LaunchType.RandomL, random.m_LaunchType);
        Assert.Equal(new[] { ObjectType.Random3, ObjectType.Random4, ObjectType.Random5 }, random.m_RandomFruitList);
        var back = reader.GetGameWaveInfo(SceneType.FreeModel, 5);
        Assert.Equal(LaunchType.BackToW, back.m_LaunchType);
        Assert.Equal((3f, 2), (back.m_Time, back.m_WaveToReturn));
        Assert.Empty(back.m_RandomFruitList);
    }
}

public class GameModeTests
{
    /// <summary>
    /// Reads the private m_Wave by reflection, so renaming the field or changing it from int breaks
    /// these tests.
    /// </summary>
    static int Wave(csGameMode mode) => (int)typeof(csGameMode).GetField("m_Wave", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(mode);

    /// <summary>
    /// Starts the timer before launching begins. The time defaults to 60 s, so a round cannot run
    /// out during these tests.
    /// </summary>
    static csGameMode StartTimeRound(float time = 60f)
    {
        Game.Load();
        var mode = Game.Play(SceneType.TimeModel);
        Game.Manager.m_Timer.StartTimer(time);
        mode.StartLaunchFruit();
        return mode;
    }

    [Fact]
    public void WavesFollowTheProfileAndABackToWaveLineRelaunchesItsTarget()
    {
        var mode = StartTimeRound();
        // Each 2 s wave waits 2.04 s: the launching frame adds no time.
        Game.Run(16.6f);
        // At 16.6 s the wave index is 9. The next line, reached 2.1 s later, sends it back to 8
        // instead of on to 10.
        Assert.Equal(9, Wave(mode));
        Game.Run(2.1f);
        Assert.Equal(8, Wave(mode));
    }

    [Fact]
    public void PowerUpsLaunchedInTheLastThreeSecondsTurnIntoApples()
    {
        StartTimeRound();
        Game.Run(3.9f);
        var timer = Game.Manager.m_Timer;
        // Passing the difference sets the remaining time to exactly 2.5 s. Anything launched 0.2 s
        // later falls inside the last three seconds.
        timer.AddTime(2.5f - timer.GetTime());
        Game.Run(0.2f);
        var pool = Singleton<csObjectPool>.Instance.transform;
        var launched = Enumerable.Range(0, pool.childCount).Select(i => pool.GetChild(i).GetComponent<csObjectsInGame>())
            .Where(o => o != null && o.gameObject.activeSelf).ToList();
        // Just-launched apples are still below y 1, and no double-score item is among the active
        // pool objects.
        Assert.Contains(launched, o => o.m_Type == ObjectType.Apple && o.transform.position.y < 1f);
        Assert.DoesNotContain(launched, o => o.m_Type == ObjectType.DoubleScore);
    }

    [Fact]
    public void APartyRunsFiveBurstsWithTheTimerHeldThenWavesResume()
    {
        var mode = StartTimeRound();
        Game.Run(0.5f);
        // Sets the party state directly. Over the next 4.7 s the effect shows and the state
        // reaches 2, while the timer and wave index stay fixed. 0.7 s later the state is 0 and the
        // clock runs again.
        csGameSettings.m_InPartyState = 1;
        Game.Run(0.1f);
        float held = Game.Manager.m_Timer.GetTime();
        Assert.True(Game.Manager.m_PartyEffectObj.activeSelf);
        Game.Run(4.6f);
        Assert.Equal(2, csGameSettings.m_InPartyState);
        Assert.Equal(held, Game.Manager.m_Timer.GetTime());
        Assert.Equal(1, Wave(mode));
        Game.Run(0.7f);
        Assert.Equal(0, csGameSettings.m_InPartyState);
        Assert.False(Game.Manager.m_PartyEffectObj.activeSelf);
        Assert.True(Game.Manager.m_Timer.GetTime() < held);
    }

    [Fact]
    public void ALionRoundEndsOnceItsScheduleHasFiredAndItsLianPuIsGone()
    {
        Game.Load();
        var mode = Game.Play(SceneType.FreeModel);
        Game.Manager.m_Timer.StartTimer(30f);
        mode.StartLaunchFruit();
        // No LianPu fruit remain at 6.2 s, and the round is still on. One is present at 10.2 s,
        // and the round ends at 13.2 s, when its count is back to 0.
        Game.Run(6.2f);
        Assert.Equal(0, mode.m_LeftGuanZiFruitInGame);
        Assert.Equal(GameState.Gaming, csGameSettings.m_CurrentGameState);
        Game.Run(4f);
        Assert.Equal(1, mode.m_LeftGuanZiFruitInGame);
        Game.Run(1f);
        Assert.Equal(GameState.Gaming, csGameSettings.m_CurrentGameState);
        Game.Run(2f);
        Assert.Equal(0, mode.m_LeftGuanZiFruitInGame);
        Assert.Equal(GameState.GameOver, csGameSettings.m_CurrentGameState);
    }
}

public class ScoreTests
{
    [Fact]
    public void AddScoreDoublesUnderDoubleScoreAndReduceScoreStopsAtZero()
    {
        Game.Load();
        Game.Play(SceneType.TimeModel);
        var score = Game.Manager.m_ScoreManager;
        csGameSettings.m_IsDoubleScore = true;
        // Under double score, 3 counts as 6, so 6 + 3 = 9. Reducing by 8 from 5 stops at 0 instead
        // of going negative.
        score.AddScore(3);
        csGameSettings.m_IsDoubleScore = false;
        score.AddScore(3);
        Assert.Equal(9, csGameSettings.m_ScoreInGame);
        Assert.Equal("9", Game.Manager.m_UIManager.m_TimeInfoUI.m_ScoreText.text);
        score.ReduceScore(4);
        Assert.Equal(5, csGameSettings.m_ScoreInGame);
        score.ReduceScore(8);
        Assert.Equal(0, csGameSettings.m_ScoreInGame);
    }

    [Fact]
    public void ComboChainsNarrowTheirWindowGrowTheBonusAndUnlockTheComboSwordAtTen()
    {
        Game.Load();
        var mode = Game.Play(SceneType.TimeModel);
        var score = Game.Manager.m_ScoreManager;
        // The call 2.9 s after the first adds 5. The one 2.9 s after that adds nothing, because
        // the window has narrowed. Nine calls 0.1 s apart then add 5, 10, 15, 20 and 25, then 30
        // four times, for a total of 200.
        score.CalculateComboFactor();
        Game.Run(2.9f);
        score.CalculateComboFactor();
        Assert.Equal(5, csGameSettings.m_ScoreInGame);
        Game.Run(2.9f);
        score.CalculateComboFactor();
        Assert.Equal(5, csGameSettings.m_ScoreInGame);
        for (int i = 0; i < 9; i++)
        {
            Game.Run(0.1f);
            score.CalculateComboFactor();
        }
        Assert.Equal(5 + 5 + 10 + 15 + 20 + 25 + 30 * 4, csGameSettings.m_ScoreInGame);
        Assert.Equal(0.7f, mode.m_TimeFator);
        Assert.True(Game.Manager.m_AudioManager.m_PercussionAudio.isPlaying);
        Assert.True(Game.Manager.m_UIManager.m_ComboFeversT[8].gameObject.activeSelf);
        Assert.Equal(1, csPlayerData.GetSwordInfo(Sword.Combo).State);
    }
}

public class TimerTests
{
    static int Beeps(float seconds)
    {
        var beep = Game.Manager.m_AudioManager.m_Last5SAudio;
        int beeps = 0;
        bool was = false;
        // Counts rising edges of isPlaying over 0.02 s steps, so a beep that plays across several
        // steps counts once. 0.6 s gives about 30 steps.
        for (int i = 0; i < seconds / 0.02f; i++)
        {
            Game.Run(0.02f);
            if (beep.isPlaying && !was) beeps++;
            was = beep.isPlaying;
        }
        return beeps;
    }

    [Fact]
    public void TheTimerBeepsInTheLastFiveSecondsAndAddedTimeRaisesTheNextBeep()
    {
        Game.Load();
        Game.Play(SceneType.TimeModel);
        // A 0.1 s clip ends before the next second's beep, so consecutive beeps show as separate
        // edges.
        Game.Manager.m_AudioManager.m_Last5SAudio.clipLength = 0.1f;
        var timer = Game.Manager.m_Timer;
        timer.StartTimer(6.5f);
        Assert.Equal(1, Beeps(0.6f));
        // About 5.9 s left plus 3 gives about 8.9 s, which displays as "00:08". Running 9.5 s more
        // gives five beeps and leaves the timer at 0, not below.
        timer.AddTime(3f);
        Assert.Equal("00:08", timer.FormatTime());
        Assert.Equal(5, Beeps(9.5f));
        Assert.Equal(0f, timer.GetTime());
    }
}

public class PoolTests
{
    [Fact]
    public void AReturnHidesAtOnceOrAfterTheDelayAndResetsAfterHalfASecond()
    {
        Game.Load();
        var pool = Singleton<csObjectPool>.Instance;
        var now = Game.Spawn(ObjectType.Apple);
        now.m_CreatedByGuanZi = true;
        // An immediate return hides the object at once, but m_CreatedByGuanZi is still set at 0.3
        // s and is cleared by 0.6 s. A delayed return keeps the object visible until between 0.3
        // and 0.6 s.
        pool.ReturnObjectIntoPool(now.gameObject);
        Assert.False(now.gameObject.activeSelf);
        Game.Run(0.3f);
        Assert.True(now.m_CreatedByGuanZi);
        Game.Run(0.3f);
        Assert.False(now.m_CreatedByGuanZi);

        var later = Game.Spawn(ObjectType.Apple);
        later.m_CreatedByGuanZi = true;
        pool.ReturnObjectIntoPool(later.gameObject, true);
        Game.Run(0.3f);
        Assert.True(later.gameObject.activeSelf);
        Game.Run(0.3f);
        Assert.False(later.gameObject.activeSelf);
        Assert.False(later.m_CreatedByGuanZi);

        var stranger = new GameObject("Stranger");
        // An object that did not come from the pool is still deactivated.
        pool.ReturnObjectIntoPool(stranger);
        Assert.False(stranger.activeSelf);
    }
}

public class LocalizationTests
{
    [Fact]
    public void ChangeLanguegeSwitchesTheTextsAndCallsBackOnlyOnAChange()
    {
        Game.Load("Language=1\n");
        var localization = csLocalizationManager.Instance;
        var label = Game.Find("MainMenu/ClassicLabel");
        Game.Run(0.1f);
        Assert.Equal("经典模式", label.GetComponent<UnityEngine.UI.Text>().text);
        int calls = 0;
        // Changing to English twice calls back once, because the second call is not a change. An
        // existing label shows the new language only after it is re-enabled.
        localization.ChangeLanguege(Language.English, () => calls++);
        localization.ChangeLanguege(Language.English, () => calls++);
        Assert.Equal(1, calls);
        Assert.Equal("Resume", localization.GetLocalText("10001"));
        label.SetActive(false);
        label.SetActive(true);
        Assert.Equal("Classic", label.GetComponent<UnityEngine.UI.Text>().text);
    }
}

public class GrabTests
{
    /// <summary>The right hand goes into rack slot i, grips and lets go, and comes out again.</summary>
    static Sword GripAt(int slot)
    {
        // Slot positions step 0.3 along x from -0.6, so slot 4 is at x 0.6. The trigger is
        // released and the hand moved away before the last Run, so the result is read outside the
        // rack.
        OVRInput.SetLocalControllerPosition(OVRInput.Controller.RTouch, new Vector3(-0.6f + 0.3f * slot, 0.6f, 0.4f));
        Game.Run(0.1f);
        OVRInput.SetHandTrigger(OVRInput.Controller.RTouch, 1f);
        Game.Run(0.1f);
        OVRInput.SetHandTrigger(OVRInput.Controller.RTouch, 0f);
        OVRInput.SetLocalControllerPosition(OVRInput.Controller.RTouch, new Vector3(0.3f, 1f, 0.1f));
        Game.Run(0.1f);
        return csPlayerData.GetHandSword(OVRInput.Controller.RTouch);
    }

    [Fact]
    public void NormalSwordsFitTheFirstTwoSlotsOthersOnlyTheirOwnAndLockedOnesStay()
    {
        Game.Load("SwordInfo=1;1;1#2;3;-1#3;1;2#4;0;3#5;2;-1\n");
        Game.Run(1.5f);
        // The slots trace out the rules in turn. Normal1 taken from slot 4 can go into slot 0.
        // Freeze taken from slot 2 stays in the hand at slot 4 and goes back into slot 2. Slot 3
        // leaves Combo in place and the hand empty.
        Assert.Equal(Sword.Normal1, GripAt(4));
        Assert.Equal(Sword.None, GripAt(0));
        Assert.Equal(Sword.Freeze, GripAt(2));
        Assert.Equal(Sword.Freeze, GripAt(4));
        Assert.Equal(Sword.None, GripAt(2));
        Assert.Equal(Sword.None, GripAt(3));
        Assert.Equal(Sword.Normal1, Game.Manager.m_SwordManager.m_SwordAreas[0].m_Sword);
        Assert.Equal(Sword.Combo, Game.Manager.m_SwordManager.m_SwordAreas[3].m_Sword);
    }
}

public class PowerUpTests
{
    [Fact]
    public void ASecondFreezeOrDoubleScoreRestartsItsTime()
    {
        Game.Load();
        Game.Play(SceneType.TimeModel);
        // Restarting at 4 s keeps double score on at 10 s and ends it by 12.1 s, 8.1 s after the
        // restart.
        Game.Manager.StartDoubleScore();
        Game.Run(4f);
        Game.Manager.StartDoubleScore();
        Game.Run(6f);
        Assert.True(csGameSettings.m_IsDoubleScore);
        Assert.True(Game.Manager.m_DoubleEffectObj.activeSelf);
        Game.Run(2.1f);
        Assert.False(csGameSettings.m_IsDoubleScore);

        // Frozen time runs at half speed: 10 s of it last 20 s.
        Game.Manager.StartForzen();
        Game.Run(6f);
        // Restarting freeze at 6 s keeps time at half speed 16 s later and returns it to full
        // speed 4.2 s after that, about 20 s after the restart.
        Game.Manager.StartForzen();
        Game.Run(16f);
        Assert.Equal(0.5f, Time.timeScale);
        Assert.True(Game.Manager.m_FreezeEffectObj.activeSelf);
        Game.Run(4.2f);
        Assert.Equal(1f, Time.timeScale);
        Assert.False(Game.Manager.m_FreezeEffectObj.activeSelf);
    }
}
