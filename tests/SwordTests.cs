using UnityEngine;
using Xunit;

public class SwordTests
{
    /// <summary>The sword of that kind in the right hand, its skill certain to fire, and a time round running.</summary>
    static csSword Hold(Sword sword)
    {
        var info = new System.Collections.Generic.List<string>();
        for (int i = 1; i <= 5; i++) info.Add(i == (int)sword ? i + ";3;-1" : i + ";1;" + (i - 1));
        Game.Load("SwordInfo=" + string.Join("#", info) + "\n");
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
        Game.Run(0.3f);
        Assert.Equal(3 + 2 * 3, csGameSettings.m_ScoreInGame);

        var lucky = Hold(Sword.Lucky);
        var bomb = (csBombInGame)Game.Spawn(ObjectType.Bomb);
        lucky.HandleSlice(bomb.gameObject, Vector3.zero);
        Assert.True(bomb.m_MeltBombObj.activeSelf);
        Assert.False(bomb.m_ExplosionObj.activeSelf);
        Assert.Equal(GameState.Gaming, csGameSettings.m_CurrentGameState);
    }
}
