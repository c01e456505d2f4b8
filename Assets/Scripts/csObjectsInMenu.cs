/*
 * Base for selectable menu objects. Each one registers itself with the UI manager on Awake. A
 * click records it as current, plays its sound and starts its scene, waiting for the game-over
 * panel to hide first when the game has ended.
 */
using UnityEngine;

public class csObjectsInMenu : MonoBehaviour
{
    public SceneType m_Scene;
    public AudioSource m_Audio;
    public FruitState m_FruitState;

    void Awake()
    {
        Singleton<csGameManager>.Instance.m_UIManager.m_ObjectsInMenu[this.gameObject] = this;
        InitRef();
    }

    protected virtual void InitRef()
    {
        // InitRef runs from Awake, so each registration clears the shared selection flag that
        // Reset also clears.
        Singleton<csGameManager>.Instance.m_UIManager.isSelected = false;
    }

    public virtual void Reset()
    {
        m_FruitState = FruitState.Normal;
        gameObject.SetActive(true);
        Singleton<csGameManager>.Instance.m_UIManager.isSelected = false;
    }

    public virtual void DoUIClick()
    {
        Singleton<csGameManager>.Instance.m_UIManager.m_CurrentUIObject = this;
        m_Audio.Play();
        if (csGameSettings.m_CurrentGameState == GameState.GameOver)
        {
            Singleton<csGameManager>.Instance.m_AudioManager.FadeOutEndGameMusic(0.5f);
            Singleton<csGameManager>.Instance.m_UIManager.m_GameOverUI.HideGameOverUI(() =>
            {
                Singleton<csGameManager>.Instance.StartGame(m_Scene);
            });
        }
        else
        {
            Singleton<csGameManager>.Instance.StartGame(m_Scene);
        }
    }
}
