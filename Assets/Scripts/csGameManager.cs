/*
 * Runs the game's top-level flow: it boots into the main menu, moves between the menu and the
 * three play modes through fade transitions, toggles pause on the back input, times the freeze and
 * double-score power-ups, and saves the score when a round ends. StartGame starts a coroutine that
 * fades out, swaps the scene and UI, fades back in, and then starts the chosen csGameMode
 * launching fruit. That csGameMode later calls GameEnd. State is shared through static
 * csGameSettings fields and through Time.timeScale, which the freeze effect, pause and
 * ClearLevelBuffer all write. ClearLevelBuffer runs whenever a round is left, so power-ups and
 * mode counters never carry into the next round.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;

public class csGameManager : Singleton<csGameManager>
{
    public static csGameManager instance;
    [HideInInspector]
    public csSceneManager m_SceneManager;
    [HideInInspector]
    public csUIManager m_UIManager;
    public csAudioManager m_AudioManager;
    public csScoreManager m_ScoreManager;
    public csSwordManager m_SwordManager;

    public csMainMenu m_MainMenu;

    public csGameMode m_ClassicMode;
    public csGameMode m_FreeMode;
    public csGameMode m_TimeMode;
    [HideInInspector]
    public csGameMode m_CurrentMode;

    /// <summary>
    /// Handles to the running power-up coroutines. A new pickup uses them to cancel and restart its
    /// timer, and ClearLevelBuffer uses them to stop both.
    /// </summary>
    private Coroutine m_FrozenTime;
    private Coroutine m_DoubleScore;

    /// <summary>
    /// Values saved by GamePause so that GameResume can restore the exact time scale and state,
    /// including the 0.5 scale of an active freeze.
    /// </summary>
    private float m_TempTimeScale;

    private GameState m_TempGameState;

    public Transform m_PlayerCenterT;
    public GameObject m_SwordCarrier;
    public Timer m_Timer;
    public GameObject m_FreezeEffectObj;
    public GameObject m_DoubleEffectObj;
    public GameObject m_PartyEffectObj;

    /// <summary>
    /// Seconds since the last transition began. Update ignores the back input until this reaches 3.
    /// </summary>
    private float StartTime;

    private void Awake()
    {
        instance = null;

        if (!instance)
            instance = this;

        m_SceneManager = GetComponent<csSceneManager>();
        m_AudioManager = GetComponent<csAudioManager>();
        m_UIManager = GetComponent<csUIManager>();

        // The state is set to MainMenu before the scene change, and the menu appears only once the
        // first fade-in finishes.
        csGameSettings.m_CurrentGameState = GameState.MainMenu;

        m_SceneManager.ChangeScene(SceneType.MainMenu);

        Singleton<csFadeManager>.Instance.FadeIn(1f, delegate
        {
            m_MainMenu.Show();
        });
    }

    private void Start()
    {
        // Ranks are loaded once at startup. GameEnd refreshes them again after saving a score.
        m_UIManager.m_HeroRanks.RefresHeroRanks();
    }

    public void StartGame(SceneType scene)
    {
        StartCoroutine(StartGameAnim(scene));
    }

    private IEnumerator StartGameAnim(SceneType scene)
    {
        // Resetting this re-arms the 3-second back-input guard for every transition, including a
        // return to the menu.
        StartTime = 0f;

        csGameSettings.m_IsLoading = true;

        if(scene != SceneType.MainMenu)
            m_AudioManager.FadeOutMenuBGMusic(1f);
        Singleton<csFadeManager>.Instance.FadeOut(1f, null);
        // Waits out the 1-second fade so the scene and UI swap happens while the screen is dark.
        yield return new WaitForSeconds(1f);

        m_Timer.ClearTimer();

        m_UIManager.ExitToMainMenu();
        m_UIManager.m_CurrentUIObject.Reset();

        m_SceneManager.ChangeScene(scene);

        // Each play mode selects its csGameMode, hides the sword carrier, counts a play, and shows
        // and initialises its own info UI. The MainMenu case leaves m_CurrentMode unchanged, so it
        // still refers to the last mode played.
        switch (scene)
        {
            case SceneType.ClassicModel:
                m_CurrentMode = m_ClassicMode;
                m_SwordCarrier.SetActive(false);
                csPlayerData.AddTotalPlayNum();
                m_UIManager.ClassicGameInfoUIObj.SetActive(true);
                m_UIManager.m_ClassicInfoUI.Init();
                break;
            case SceneType.TimeModel:
                m_CurrentMode = m_TimeMode;
                m_SwordCarrier.SetActive(false);
                csPlayerData.AddTotalPlayNum();
                m_UIManager.TimeGameInfoUIObj.SetActive(true);
                m_UIManager.m_TimeInfoUI.Init();
                break;
            case SceneType.FreeModel:
                m_CurrentMode = m_FreeMode;
                m_SwordCarrier.SetActive(false);
                csPlayerData.AddTotalPlayNum();
                m_UIManager.FreeGameInfoUIObj.SetActive(true);
                m_UIManager.m_FreeInfoUI.Init();
                break;
            case SceneType.MainMenu:
                m_SwordCarrier.SetActive(true);
                break;
        }

        Singleton<csFadeManager>.Instance.FadeIn(1f, null);
        if(scene == SceneType.MainMenu)
            m_AudioManager.FadeInMenuBGMusic(1f);
        yield return new WaitForSeconds(1f);
        csGameSettings.m_ScoreInGame = 0;

        // Classic starts launching with no timer. Free and Time start m_Timer with their mode's
        // m_TotalTime first, because csGameMode reads the remaining time. Timeline: 1 s fade out +
        // 1 s fade in + 1 s start sound puts the first fruit about 3 s after StartGame.
        switch (scene)
        {
            case SceneType.ClassicModel:
                m_MainMenu.Hide();
                csGameSettings.m_CurrentGameState = GameState.Gaming;
                m_AudioManager.m_StartGameAudio.Play();
                yield return new WaitForSeconds(1f);
                m_ClassicMode.StartLaunchFruit();
                break;
            case SceneType.FreeModel:
                m_MainMenu.Hide();
                csGameSettings.m_CurrentGameState = GameState.Gaming;
                m_AudioManager.m_StartGameAudio.Play();
                yield return new WaitForSeconds(1f);
                m_Timer.StartTimer(m_FreeMode.m_TotalTime);
                m_FreeMode.StartLaunchFruit();
                break;
            case SceneType.TimeModel:
                m_MainMenu.Hide();
                csGameSettings.m_CurrentGameState = GameState.Gaming;
                m_AudioManager.m_StartGameAudio.Play();
                yield return new WaitForSeconds(1f);
                m_Timer.StartTimer(m_TimeMode.m_TotalTime);
                m_TimeMode.StartLaunchFruit();
                break;
            case SceneType.MainMenu:
                m_MainMenu.Show();
                csGameSettings.m_CurrentGameState = GameState.MainMenu;
                break;
        }

        csGameSettings.m_IsLoading = false;
    }

    /// <summary>
    /// A second freeze pickup restarts the 10-second window instead of stacking it. The effect is
    /// switched off here and switched on again by the new coroutine.
    /// </summary>
    public void StartForzen()
    {
        if(m_FrozenTime != null)
        {
            m_FreezeEffectObj.SetActive(false);
            StopCoroutine(m_FrozenTime);
        }

        m_FrozenTime = StartCoroutine(PlayFrozenEffect());
    }

    IEnumerator PlayFrozenEffect()
    {
        m_FreezeEffectObj.SetActive(true);
        // WaitForSeconds counts scaled time, so at 0.5 the 10-second wait lasts about 20 real
        // seconds.
        Time.timeScale = 0.5f;
        yield return new WaitForSeconds(10f);
        Time.timeScale = 1f;
        m_FreezeEffectObj.SetActive(false);
    }

    /// <summary>
    /// Same restart rule as the freeze: a new pickup gives a fresh 8 seconds. That wait is also
    /// stretched if a freeze is active.
    /// </summary>
    public void StartDoubleScore()
    {
        if(m_DoubleScore != null)
        {
            m_DoubleEffectObj.SetActive(false);
            StopCoroutine(m_DoubleScore);
        }

        m_DoubleScore = StartCoroutine(PlayDoubleScore());
    }

    IEnumerator PlayDoubleScore()
    {
        m_DoubleEffectObj.SetActive(true);
        csGameSettings.m_IsDoubleScore = true;
        yield return new WaitForSeconds(8f);
        csGameSettings.m_IsDoubleScore = false;
        m_DoubleEffectObj.SetActive(false);
    }

    private void Update()
    {
        StartTime += Time.deltaTime;

        // The back input toggles between pause and resume, but only after the 3-second guard.
        if(StartTime >= 3f && csInputManager.instance.GetBackPressedDown())
        {
            if(csGameSettings.m_CurrentGameState == GameState.Pause)
            {
                GameResume();
            }
            else
            {
                GamePause();
            }
        }
    }

    public void GamePause()
    {
        // The pause UI is told whether a round is in progress: the flag is true only when pausing
        // from Gaming.
        m_UIManager.ShowPauseUI(csGameSettings.m_CurrentGameState == GameState.Gaming);

        m_TempTimeScale = Time.timeScale;
        Time.timeScale = 0f;
        m_TempGameState = csGameSettings.m_CurrentGameState;
        csGameSettings.m_CurrentGameState = GameState.Pause;
    }

    public void GameResume()
    {
        Time.timeScale = m_TempTimeScale;
        csGameSettings.m_CurrentGameState = m_TempGameState;
        m_UIManager.HidePauseUI();
    }

    /// <summary>
    /// GameResume comes first to restore the time scale and hide the pause UI. The round is then
    /// marked over and cleared before StartGame reloads the same scene.
    /// </summary>
    public void GameRestart()
    {
        GameResume();

        csGameSettings.m_CurrentGameState = GameState.GameOver;
        csGameSettings.m_ScoreInGame = 0;

        ClearLevelBuffer();

        StartGame(m_SceneManager.m_CurrentScene);
    }

    /// <summary>
    /// Same teardown as GameRestart, but it returns to the main menu.
    /// </summary>
    public void GameQuit()
    {
        GameResume();

        csGameSettings.m_CurrentGameState = GameState.GameOver;
        csGameSettings.m_ScoreInGame = 0;

        ClearLevelBuffer();

        StartGame(SceneType.MainMenu);
    }

    public void GameEnd()
    {
        StartCoroutine(GameEndWaitOneFrame());
    }

    /// <summary>
    /// The state switches to GameOver at once. Saving waits until the end of the frame, then stores
    /// the score under the current scene and shows the refreshed ranks and the game-over UI.
    /// </summary>
    IEnumerator GameEndWaitOneFrame()
    {
        csGameSettings.m_CurrentGameState = GameState.GameOver;
        m_AudioManager.m_EndGameAudio.Play();
        ClearLevelBuffer();
        yield return new WaitForEndOfFrame();

        csPlayerData.SaveScore(m_SceneManager.m_CurrentScene, csGameSettings.m_ScoreInGame);
        m_UIManager.m_HeroRanks.RefresHeroRanks();
        m_UIManager.m_GameOverUI.ShowGameOverUI();
    }

    /// <summary>
    /// Stopping the power-up coroutines mid-wait skips their own restore steps. That is why the
    /// effects, the double-score flag and Time.timeScale are forced back here. It also resets the
    /// current mode's wave and lion counters.
    /// </summary>
    private void ClearLevelBuffer()
    {
        if (m_FrozenTime != null)
            StopCoroutine(m_FrozenTime);
        if (m_DoubleScore != null)
            StopCoroutine(m_DoubleScore);
        m_DoubleEffectObj.SetActive(false);
        m_PartyEffectObj.SetActive(false);
        m_FreezeEffectObj.SetActive(false);

        m_AudioManager.StopPercussionAudio();
        m_CurrentMode.Reset();

        csGameSettings.m_IsDoubleScore = false;
        Time.timeScale = 1f;
        csGameSettings.m_LandingNumInClassic = 0;
    }
}
