/*
 * Sets up the game's scenes in the test process from a clean start. It then steps frames of 0.02 s
 * and reaches into the running scene by full object name or through the manager singleton.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>The host's scenes built in this process, after the game's static state is cleared.</summary>
static class Game
{
    public static void Load(string prefs = "", string scene = "MainMenu")
    {
        // The stub's PlayerPrefs reads PlayerPrefs.txt from the current directory, so a fresh
        // temporary folder makes each test start from exactly the prefs passed in.
        Directory.SetCurrentDirectory(Directory.CreateTempSubdirectory("game").FullName);
        File.WriteAllText("PlayerPrefs.txt", prefs);
        // These static settings outlive a scene in the same process, so each is reset here before
        // the scene is built.
        csGameSettings.m_CurrentGameState = GameState.Logo;
        csGameSettings.m_ScoreInGame = 0;
        csGameSettings.m_LandingNumInClassic = 0;
        csGameSettings.m_InPartyState = 0;
        csGameSettings.m_IsDoubleScore = false;
        csGameSettings.m_IsLoading = false;
        csGameSettings.m_ReadyToUnlockSwordList = new List<Sword>();
        csInputManager.instance = null;
        Time.timeScale = 1f;
        Engine.RegisterScene("MainMenu", MainMenuScene.Build);
        Engine.RegisterScene("BombDemo", Scenes.BombDemo);
        Engine.LoadScene(scene);
    }

    public static void Run(float seconds)
    {
        // The frame count is seconds / 0.02 rounded: 1 s gives 50 frames and 0.2 s gives 10, while
        // a tiny span such as 0.001 s still runs one frame.
        for (int i = 0; i < System.Math.Max(1, (int)System.Math.Round(seconds / 0.02f)); i++) Engine.RunFrame(0.02f);
    }

    public static csGameManager Manager => Singleton<csGameManager>.Instance;

    /// <summary>
    /// First throws when no live object has that full name, so a missing object fails the test at
    /// the lookup.
    /// </summary>
    public static GameObject Find(string fullName) => Engine.AllObjects.First(o => GameObjectUtils.GetFullName(o) == fullName);

    /// <summary>The round's state without its start: the mode's root shown, the game running.</summary>
    public static csGameMode Play(SceneType scene)
    {
        Manager.m_SceneManager.ChangeScene(scene);
        // Any scene other than the classic and time modes is treated as the free mode.
        var mode = scene == SceneType.ClassicModel ? Manager.m_ClassicMode : scene == SceneType.TimeModel ? Manager.m_TimeMode : Manager.m_FreeMode;
        Manager.m_CurrentMode = mode;
        csGameSettings.m_CurrentGameState = GameState.Gaming;
        return mode;
    }

    /// <summary>
    /// Every spawned object is placed at the same point (0, 1.5, 1.5) with no rotation.
    /// </summary>
    public static csObjectsInGame Spawn(ObjectType type) => Singleton<csObjectPool>.Instance.GetObjectByType(type, new Vector3(0, 1.5f, 1.5f), Quaternion.identity);
}
