/*
 * Calls csPlayerData directly after Game.Load, with or without preference text, and checks both
 * the returned values and the PlayerPrefs.txt file in the working directory. Test parallelization
 * is turned off for the whole assembly because these tests share static game state and that one
 * file.
 */
using System.IO;
using System.Linq;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class PlayerDataTests
{
    [Fact]
    public void SaveScoreKeepsEachModeHighestFirstWithoutRepeatsAndSavesIt()
    {
        Game.Load();
        // The duplicate 50 is kept once, and the list is stored highest first: "50;30;10".
        foreach (var s in new[] { 30, 50, 10, 50 })
            csPlayerData.SaveScore(SceneType.ClassicModel, s);
        csPlayerData.SaveScore(SceneType.TimeModel, 7);

        Assert.Equal(50, csPlayerData.ModeBestScore(SceneType.ClassicModel));
        Assert.Equal(7, csPlayerData.ModeBestScore(SceneType.TimeModel));
        Assert.Equal(0, csPlayerData.ModeBestScore(SceneType.FreeModel));
        Assert.Contains("ClassicScore=50;30;10", File.ReadAllText("PlayerPrefs.txt"));

        // Scores are ranked 1 to 3, and the entry equal to 30 is the one flagged as mine.
        var board = csPlayerData.GetScore(SceneType.ClassicModel, 30);
        Assert.Equal(new[] { 1, 2, 3 }, board.Select(r => r.Rank));
        Assert.Equal(new[] { false, true, false }, board.Select(r => r.IsMine));
    }

    [Fact]
    public void LeaderboardShowsTheTopSevenOrRankOneAndTheWindowAroundALowRank()
    {
        // 20 is rank 9 of ten, so the board shows rank 1 and then ranks 5 to 10. A rank within the
        // first seven, such as 40 at rank 7, shows ranks 1 to 7 instead.
        Game.Load("FreeScore=100;90;80;70;60;50;40;30;20;10\n");
        var board = csPlayerData.GetScore(SceneType.FreeModel, 20);
        Assert.Equal(new[] { 1, 5, 6, 7, 8, 9, 10 }, board.Select(r => r.Rank));
        Assert.Equal(9, board.Single(r => r.IsMine).Rank);

        var top = csPlayerData.GetScore(SceneType.FreeModel, 40);
        Assert.Equal(Enumerable.Range(1, 7), top.Select(r => r.Rank));
        Assert.Equal(7, top.Single(r => r.IsMine).Rank);
    }

    [Fact]
    public void SwordDataIsSavedInTheFormatItIsReadBackIn()
    {
        Game.Load();
        // Moving Normal0 to slot 0 and Normal1 to the left hand changes only the first two
        // entries. Reading the file back restores the same hands and slot.
        csPlayerData.RemoveSwordFromHand(Sword.Normal0, 0);
        csPlayerData.SetLeftHandSword(Sword.Normal1);
        Assert.Contains("SwordInfo=1;1;0#2;2;-1#3;0;2#4;0;3#5;0;4", File.ReadAllText("PlayerPrefs.txt"));

        Game.Load(File.ReadAllText("PlayerPrefs.txt"));
        Assert.Equal(Sword.Normal1, csPlayerData.GetHandSword(OVRInput.Controller.LTouch));
        Assert.Equal(Sword.None, csPlayerData.GetHandSword(OVRInput.Controller.RTouch));
        Assert.Equal(0, csPlayerData.GetSwordInfo(Sword.Normal0).CarrierIndex);
        csPlayerData.SetRightHandSword(Sword.Normal0);
        Assert.Contains("SwordInfo=1;3;-1#2;2;-1#3;0;2#4;0;3#5;0;4", File.ReadAllLines("PlayerPrefs.txt"));
    }

    [Fact]
    public void TenPlaysFiveFrozenSlicesAndAFreeBestOf2000UnlockTheirSwords()
    {
        // From 8 plays and 3 freeze slices, one step gives 9, 4 and a best of 1999, and nothing
        // unlocks. The next step reaches 10, 5 and 2000, and all three unlock and are queued in
        // that order.
        Game.Load("TotalPlayNum=8\nTotalSliceFreeze=3\n");
        csPlayerData.AddTotalPlayNum();
        csPlayerData.AddTotalSliceFreeze();
        csPlayerData.SaveScore(SceneType.FreeModel, 1999);
        Assert.True(new[] { Sword.Normal1, Sword.Freeze, Sword.Lucky }.All(s => csPlayerData.GetSwordInfo(s).State == 0));

        csPlayerData.AddTotalPlayNum();
        csPlayerData.AddTotalSliceFreeze();
        csPlayerData.SaveScore(SceneType.FreeModel, 2000);
        Assert.True(new[] { Sword.Normal1, Sword.Freeze, Sword.Lucky }.All(s => csPlayerData.GetSwordInfo(s).State == 1));
        Assert.Equal(new[] { Sword.Normal1, Sword.Freeze, Sword.Lucky }, csGameSettings.m_ReadyToUnlockSwordList);
    }
}
