using UnityEngine;
using Xunit;

public class DecorTests
{
    [Fact]
    public void DecorTurnsSpinsAndFollowsOnScaledOrRealTimeAndTheLionSways()
    {
        Game.Load();
        Game.Run(1f);
        var spinner = Game.Find("MenuSpinner").transform;
        var halo = Game.Find("MenuHalo").transform;
        Assert.InRange(spinner.eulerAngles.y, 44f, 46f);
        Assert.InRange(halo.eulerAngles.y, 89f, 91f);
        Assert.False(Game.Find("ControllerModel/NeoModel").activeSelf);
        Scenes.RightHandAnchor.rotation = Quaternion.Euler(0, 30f, 0);
        Game.Run(0.02f);
        Assert.InRange(Game.Find("ControllerModel").transform.eulerAngles.y, 29f, 31f);

        var freezeEffect = Game.Manager.m_FreezeEffectObj;
        freezeEffect.SetActive(true);
        Time.timeScale = 0f;
        Game.Run(1f);
        Assert.InRange(spinner.eulerAngles.y, 45.5f, 46.5f);
        Assert.InRange(halo.eulerAngles.y, 181f, 183f);
        Assert.InRange(freezeEffect.GetComponent<ParticleSystem>().time, 0.99f, 1.01f);

        Time.timeScale = 1f;
        var lion = Game.Play(SceneType.FreeModel).m_Lion;
        float yaw = lion.m_FlyT.localEulerAngles.y;
        Game.Run(0.2f);
        Assert.NotEqual(yaw, lion.m_FlyT.localEulerAngles.y);
    }
}
