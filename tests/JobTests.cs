using System.Linq;
using Xunit;

/// <summary>Each job run from the start, in the host, as a player would.</summary>
public class JobTests
{
    static float Alpha(string line) => float.Parse(line.Split("alpha ")[1].Split(' ')[0], System.Globalization.CultureInfo.InvariantCulture);

    [Fact]
    public void StartFadesTheLogoInAndOutThenLoadsTheMainMenu()
    {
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
        var run = new HostRun(new Script().Wait(0.2f).Look().Wait(1.2f).Look(), "MainMenu",
            "ClassicScore=120;50\nTimeScore=33\nSwordInfo=1;1;0#2;3;-1#3;0;2#4;0;3#5;0;4\n");
        Assert.InRange(Alpha(run.Seen(0, "Fade").Single()), 0.5f, 0.99f);
        Assert.Equal(0f, Alpha(run.Seen(1, "Fade").Single()));
        Assert.Contains("scale 1.60", run.Seen(1, "MainMenu/TimeItem").Single());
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
        var script = new Script().StartRound(-0.4f).At(8.2f).Sweep(0.15f, 0.9f, 2.26f, 1.5f).At(14f).Look().At(19.5f).Look();
        var run = new HostRun(script);
        Assert.Equal("1", run.Text(0, "InGameUI/ClassicInfo/Score"));
        Assert.True(run.Sees(0, "ClassicInfo/HP0"));
        Assert.True(run.Sees(0, "ClassicInfo/HPEmpty1"));
        Assert.True(run.Sees(0, "ClassicInfo/HPEmpty2"));
        Assert.False(run.Looks[0].ContainsKey("InGameUI/ClassicInfo/HP1"));
        Assert.True(run.Sees(1, "GameResult/Leaderboard/DataGrid/Rank0"));
        Assert.Contains("ClassicScore=1", run.Prefs);
    }

    /// <summary>The time round's first two waves each throw three fruit from one pipe: one swing slices each.</summary>
    static Script TwoCombos() => new Script().StartRound(0.4f).At(8.2f).Sweep(0.15f, 0.9f, 2.26f, 1.5f).Look().At(10.24f).Sweep(-0.15f, 0.9f, 2.26f, 1.5f).Look();

    [Fact]
    public void TimeRoundCountsDownCostsTenForABombBeepsAndEndsAtZero()
    {
        var run = new HostRun(TwoCombos().At(20.3f).Sweep(-0.45f, 0.9f, 2.3f, 1.5f).Look().At(33.5f).Look().At(40f).Look());
        Assert.Equal("00:29", run.Text(0, "InGameUI/TimeInfo/Time"));
        Assert.Equal("17", run.Text(1, "InGameUI/TimeInfo/Score"));
        Assert.Equal("7", run.Text(2, "InGameUI/TimeInfo/Score"));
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
        var script = new Script().StartRound(0f).At(11.5f).Look().At(15f).Sweep(0.45f, 0.2f, 2f, 1.2f).At(15.82f).Look().At(18.5f).Look();
        var run = new HostRun(script);
        Assert.True(run.Sees(0, "sound FreeMode/Lion/LionPrepareAudio"));
        Assert.Equal("1", run.Text(1, "InGameUI/FreeInfo/Score"));
        var jetted = run.Seen(1, "ObjectPool/").Where(l => !l.Contains("1.50)") && !l.Contains("/Outline")).ToList();
        Assert.Equal(3, jetted.Count);
        Assert.True(run.Sees(2, "GameResult/GameOverTitle"));
        Assert.Contains("FreeScore=1", run.Prefs);
    }

    [Fact]
    public void CombosAddTheirBonusAndChainedCombosRaiseTheFever()
    {
        var run = new HostRun(TwoCombos());
        Assert.Equal("6", run.Text(0, "InGameUI/TimeInfo/Score"));
        Assert.Equal("+3", run.Text(0, "InGameUI/ComboTip(Clone)/Num"));
        Assert.True(run.Sees(0, "sound GameManager/ComboAudio1"));
        Assert.Equal("17", run.Text(1, "InGameUI/TimeInfo/Score"));
        Assert.Contains("scale 1.50", run.Seen(1, "ComboFever/Fever0").Single());
        Assert.True(run.Sees(1, "sound GameManager/ComboAudio2"));
    }
}
