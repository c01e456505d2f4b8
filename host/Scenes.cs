// The scenes, built in code in place of the engine's scene files: Logo, BombDemo (the asset
// demos' bombs and orbiting camera) and, in MainMenuScene.cs, the game. Missing art is a blank
// placeholder: a renderer, image or sprite with nothing drawn.
using System;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>The rig's hand anchors that the host moves to the controllers each frame.</summary>
    public static Transform LeftHandAnchor, RightHandAnchor;

    public static readonly Sprite Blank = new Sprite { name = "blank" };

    internal static GameObject Obj(string name, Transform parent = null, Vector3 position = default, bool active = true)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent, false);
        go.transform.localPosition = position;
        go.SetActive(active);
        return go;
    }

    internal static Vector3 P(float x, float y, float z) => new Vector3(x, y, z);

    internal static T Add<T>(GameObject go, Action<T> set = null) where T : Component
    {
        var c = go.AddComponent<T>();
        set?.Invoke(c);
        return c;
    }

    internal static T Child<T>(string name, Transform parent, Vector3 position = default, bool active = true, Action<T> set = null) where T : Component =>
        Add(Obj(name, parent, position, active), set);

    /// <summary>A sound; music and other sounds that play on awake loop.</summary>
    internal static AudioSource Sound(string name, Transform parent, bool playOnAwake = false) =>
        Child<AudioSource>(name, parent, default, true, a => { a.playOnAwake = playOnAwake; a.loop = playOnAwake; });

    internal static Text Label(string name, Transform parent, Vector3 position, string text = "", string id = null)
    {
        var label = Child<Text>(name, parent, position, true, t => t.text = text);
        if (id != null) Add<csLocalText>(label.gameObject, l => l.m_ID = id);
        return label;
    }

    internal static MeshRenderer Mesh(GameObject go) => Add<MeshRenderer>(go);

    public static void Logo()
    {
        Add<Camera>(Obj("Camera", null, P(0, 1.6f, 0)));
        var logo = Child<Image>("Logo", Obj("Canvas").transform, P(0, 1.6f, 1.5f), true, i => { i.sprite = Blank; i.color = new Color(1, 1, 1, 0); });
        Add<csLogo>(logo.gameObject, l => l.m_Logo = logo);
    }

    /// <summary>The asset demos' three bombs, each with what its fields name, and a camera orbiting the middle one.</summary>
    public static void BombDemo()
    {
        Transform middle = null;
        var kinds = new[] { typeof(Bomb_LongFuse), typeof(Bomb_MediumFuse), typeof(Bomb_ShortFuse) };
        for (int i = 0; i < kinds.Length; i++)
        {
            var root = Obj(kinds[i].Name, null, P(-2f + 2f * i, 0.5f, 0));
            if (i == 1) middle = root.transform;
            var bombObj = Obj("Bomb", root.transform);
            Mesh(bombObj);
            var fuse = Obj("FuseObject", root.transform, P(0, 0.5f, 0));
            Mesh(fuse);
            var centre = Obj("FuseCentre", root.transform, P(0, 0.6f, 0), false);
            Add<ParticleSystem>(centre);
            var explode = Obj("BombExplode", root.transform, default, false);
            Mesh(explode);
            dynamic bomb = root.AddComponent(kinds[i]);
            bomb.Bomb = bombObj;
            bomb.FuseObject = fuse;
            bomb.FuseCentre = centre;
            bomb.BombExplode = explode;
            bomb.FuseLight = Child<Light>("FuseLight", centre.transform);
            bomb.ExplodeLight = Child<Light>("ExplodeLight", root.transform);
            bomb.ExplodeVideoParticles = Child<ParticleSystem>("ExplodeVideoParticles", explode.transform);
            bomb.SparkParticles = Child<ParticleSystem>("SparkParticles", explode.transform);
            bomb.SparkTrailsParticles = Child<ParticleSystem>("SparkTrailsParticles", explode.transform);
            bomb.BurningFuseAudio = Sound("BurningFuseAudio", root.transform);
            bomb.ExplodeAudio = Sound("ExplodeAudio", root.transform);
        }
        var camera = Obj("Main Camera", null, P(0, 2f, -10f));
        Add<Camera>(camera);
        dynamic orbit = camera.AddComponent(typeof(WFX_MouseOrbit));
        orbit.target = middle;
    }
}
