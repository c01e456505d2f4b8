using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class PlayerDataTests
{
    /// <summary>A new working folder, so PlayerPrefs.txt starts empty, and csPlayerData loaded from it.</summary>
    internal static string FreshPrefs(string prefs = "")
    {
        var dir = Directory.CreateTempSubdirectory("prefs").FullName;
        Directory.SetCurrentDirectory(dir);
        File.WriteAllText("PlayerPrefs.txt", prefs);
        typeof(csPlayerData).GetField("SwordInfoList", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static)
            .SetValue(null, new List<SwordInfo>());
        new GameObject("PlayerData").AddComponent<csPlayerData>();
        return dir;
    }

    [Fact]
    public void SaveScoreKeepsEachModeHighestFirstWithoutRepeatsAndSavesIt()
    {
        FreshPrefs();
        foreach (var s in new[] { 30, 50, 10, 50 })
            csPlayerData.SaveScore(SceneType.ClassicModel, s);
        csPlayerData.SaveScore(SceneType.TimeModel, 7);

        Assert.Equal(50, csPlayerData.ModeBestScore(SceneType.ClassicModel));
        Assert.Equal(7, csPlayerData.ModeBestScore(SceneType.TimeModel));
        Assert.Equal(0, csPlayerData.ModeBestScore(SceneType.FreeModel));
        Assert.Contains("ClassicScore=50;30;10", File.ReadAllText("PlayerPrefs.txt"));

        var board = csPlayerData.GetScore(SceneType.ClassicModel, 30);
        Assert.Equal(new[] { 1, 2, 3 }, board.Select(r => r.Rank));
        Assert.Equal(new[] { false, true, false }, board.Select(r => r.IsMine));
    }

    [Fact]
    public void LeaderboardShowsRankOneAndTheWindowAroundALowRank()
    {
        FreshPrefs("FreeScore=100;90;80;70;60;50;40;30;20;10");
        var board = csPlayerData.GetScore(SceneType.FreeModel, 20);
        Assert.Equal(new[] { 1, 5, 6, 7, 8, 9, 10 }, board.Select(r => r.Rank));
        Assert.Equal(9, board.Single(r => r.IsMine).Rank);

        var top = csPlayerData.GetScore(SceneType.FreeModel, 40);
        Assert.Equal(Enumerable.Range(1, 7), top.Select(r => r.Rank));
        Assert.Equal(7, top.Single(r => r.IsMine).Rank);
    }
}
