/*
 * Checks that the menu decor turns at set rates. After one second the spinner sits near 45° and
 * the halo near 90°. With the time scale at zero, a further second leaves the spinner in place
 * while the halo and the freeze effect's particles advance on real time. It then checks that the
 * free mode lion sways and that a host command turns the controller model.
 */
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

        var freezeEffect = Game.Manager.m_FreezeEffectObj;
        freezeEffect.SetActive(true);
        // Scaled time stops here, so the spinner must hold near 45° while the unscaled halo adds
        // another 90° to reach about 180°.
        Time.timeScale = 0f;
        Game.Run(1f);
        Assert.InRange(spinner.eulerAngles.y, 44.5f, 45.5f);
        Assert.InRange(halo.eulerAngles.y, 179f, 181f);
        Assert.InRange(freezeEffect.GetComponent<ParticleSystem>().time, 0.99f, 1.01f);

        Time.timeScale = 1f;
        var lion = Game.Play(SceneType.FreeModel).m_Lion;
        float yaw = lion.m_FlyT.localEulerAngles.y;
        Game.Run(0.2f);
        Assert.NotEqual(yaw, lion.m_FlyT.localEulerAngles.y);

        var turned = new HostRun(new Script().Line("turn right 0 30 0").Wait(0.1f).Look(), "MainMenu");
        Assert.Contains("rotation (-0.00, 30.00, -0.00)", turned.Looks[0]["ControllerModel"]);
    }
}
