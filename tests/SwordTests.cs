/*
 * These tests drive the game through a harness. Hold loads a five-entry sword table, waits for
 * startup, checks that the right hand holds the chosen sword, forces its skill and starts a time
 * round. Each test then slices spawned objects and checks time scale, score, bomb visuals, game
 * state or fruit state.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class SwordTests
{
    /// <summary>The sword of that kind in the right hand, its skill certain to fire, and a time round running.</summary>
    static csSword Hold(Sword sword)
    {
        var info = new System.Collections.Generic.List<string>();
        // Each entry reads "i;1;i-1" except the chosen sword's, which is "i;3;-1". For sword value
        // 2 this gives "1;1;0", "2;3;-1", "3;1;2" and so on, joined by '#'.
        for (int i = 1; i <= 5; i++) info.Add(i == (int)sword ? i + ";3;-1" : i + ";1;" + (i - 1));
        Game.Load("SwordInfo=" + string.Join("#", info) + "\n");
        // Startup must run before the sword manager's right-hand sword is read.
        Game.Run(1.5f);
        var held = Game.Manager.m_SwordManager.m_RightHandSword;
        Assert.Equal(sword, held.m_SwordName);
        held.m_SkillParameter = 100f;
        Game.Play(SceneType.TimeModel);
        return held;
    }

    [Fact]
    public void FreezeComboAndLuckySwordsFireTheirSkills()
    {
        var freeze = Hold(Sword.Freeze);
        freeze.HandleSlice(Game.Spawn(ObjectType.Apple).gameObject, Vector3.zero);
        Assert.Equal(0.5f, Time.timeScale);

        var combo = Hold(Sword.Combo);
        for (int i = 0; i < 3; i++) combo.HandleSlice(Game.Spawn(ObjectType.Apple).gameObject, Vector3.zero);
        // The run of 0.3 seconds lets the combo finish before the score is read.
        Game.Run(0.3f);
        // Three apple slices are expected to give 3 + 2 * 3 = 9 points.
        Assert.Equal(3 + 2 * 3, csGameSettings.m_ScoreInGame);

        var lucky = Hold(Sword.Lucky);
        var bomb = (csBombInGame)Game.Spawn(ObjectType.Bomb);
        lucky.HandleSlice(bomb.gameObject, Vector3.zero);
        Assert.True(bomb.m_MeltBombObj.activeSelf);
        Assert.False(bomb.m_ExplosionObj.activeSelf);
        Assert.Equal(GameState.Gaming, csGameSettings.m_CurrentGameState);
    }

    [Fact]
    public void SixBombsSlicedTogetherInATimeRoundEachCostTen()
    {
        var sword = Hold(Sword.Normal0);
        csGameSettings.m_ScoreInGame = 70;
        for (int i = 0; i < 6; i++) sword.HandleSlice(Game.Spawn(ObjectType.Bomb).gameObject, Vector3.zero);
        // Six bombs at ten each take the score from 70 down to 10.
        Assert.Equal(10, csGameSettings.m_ScoreInGame);
    }

    [Fact]
    public void AFlickEndingLeavesAnImpaledFruitImpaledAndPassesObjectsOutsideThePool()
    {
        Game.Load();
        Game.Find("OVRCameraRig/RightHandAnchor").transform.position = new Vector3(0.3f, 1f, 0.3f);
        Game.Run(1.5f);
        Game.Play(SceneType.TimeModel);
        var flick = Game.Manager.m_SwordManager.m_RightHandSword.GetComponentInChildren<csSwordFlickCollider>();
        var blade = flick.GetComponent<BoxCollider>().bounds.center;
        var fruit = Game.Spawn(ObjectType.Apple);
        var stranger = new GameObject("Stranger") { tag = "WholeFruit" };
        stranger.AddComponent<BoxCollider>().size = Vector3.one * 0.05f;
        // Both bodies have gravity off and sit at the blade centre, so they stay in the flick
        // trigger.
        foreach (var body in new[] { fruit.m_RigidBody, stranger.AddComponent<Rigidbody>() })
        {
            body.useGravity = false;
            body.transform.position = blade;
        }
        Game.Run(0.02f);
        Assert.Equal(FruitState.Flicking, fruit.m_FruitState);

        // The other blade skewers it while this one still touches it.
        fruit.m_FruitState = FruitState.Impaled;
        fruit.transform.position = stranger.transform.position = blade + Vector3.up;
        // Console output is captured so that an exception logged during the next frame fails the
        // test.
        var console = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        Game.Run(0.02f);
        Console.SetOut(console);
        Assert.Equal(FruitState.Impaled, fruit.m_FruitState);
        Assert.DoesNotContain("Exception", output.ToString());
    }
}
