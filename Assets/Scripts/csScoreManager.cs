/*
 * Keeps the shared game score and the combo chain. Update counts the time since the last combo
 * while the state is Gaming, and resets the chain on GameOver. AddScore and ReduceScore change
 * csGameSettings.m_ScoreInGame and refresh the score display. CalculateComboFactor extends or
 * restarts the chain. It adds bonus points, sets the mode's time factor, shows the combo graphic,
 * and restarts the timer.
 */
using UnityEngine;

public class csScoreManager : MonoBehaviour
{
    int m_SerialComboNum;
    float m_ComboFeverTime;
    bool m_PlayPercussionAudio;

    private void Update()
    {
        if(csGameSettings.m_CurrentGameState == GameState.GameOver)
        {
            m_SerialComboNum = 0;
            m_ComboFeverTime = 0;
        }
        else if(csGameSettings.m_CurrentGameState == GameState.Gaming)
        {
            m_ComboFeverTime += Time.deltaTime;
            // The percussion track stops after more than 2 s with no combo call. Each
            // CalculateComboFactor call resets the timer to 0.
            if(m_ComboFeverTime > 2f && m_PlayPercussionAudio)
            {
                Singleton<csGameManager>.Instance.m_AudioManager.StopPercussionAudio();
                m_PlayPercussionAudio =false;
            }
        }
    }
    public void AddScore(int value)
    {
        // With double score on, AddScore(10) adds 20.
        if (csGameSettings.m_IsDoubleScore)
        {
            csGameSettings.m_ScoreInGame = csGameSettings.m_ScoreInGame + value * 2;
        }
        else
        {
            csGameSettings.m_ScoreInGame = csGameSettings.m_ScoreInGame + value;
        }
        switch (Singleton<csGameManager>.Instance.m_SceneManager.m_CurrentScene)
        {
            case SceneType.ClassicModel:
                Singleton<csGameManager>.Instance.m_UIManager.m_ClassicInfoUI.UpdateScoreUI(csGameSettings.m_ScoreInGame);
                break;
            case SceneType.FreeModel:
                Singleton<csGameManager>.Instance.m_UIManager.m_FreeInfoUI.UpdateScoreUI(csGameSettings.m_ScoreInGame);
                break;
            case SceneType.TimeModel:
                Singleton<csGameManager>.Instance.m_UIManager.m_TimeInfoUI.UpdateScoreUI(csGameSettings.m_ScoreInGame);
                break;
        }
    }

    public void ReduceScore(int value)
    {
        // The score is clamped at zero. A score of 5 minus 8 gives 0, and a score equal to the
        // value also gives 0.
        if (csGameSettings.m_ScoreInGame > value)
        {
            csGameSettings.m_ScoreInGame = csGameSettings.m_ScoreInGame - value;
        }
        else
        {
            csGameSettings.m_ScoreInGame = 0;
        }
        Singleton<csGameManager>.Instance.m_UIManager.m_TimeInfoUI.UpdateScoreUI(csGameSettings.m_ScoreInGame);
    }

    public void CalculateComboFactor()
    {
        // The time allowed between calls shrinks as the chain grows: 3 s at length 1, then 2.8,
        // 2.6, 2.4, 2.2, and 2 s from length 6 on. For example, a chain of 3 reached 2.5 s after
        // the last call becomes 4. At 2.7 s it restarts at 1.
        if (m_SerialComboNum == 0)
        {
            m_SerialComboNum++;
        }
        else if (m_SerialComboNum <= 1 && m_ComboFeverTime <= 3f)
        {
            m_SerialComboNum++;
        }
        else if (m_SerialComboNum == 2 && m_ComboFeverTime <= 2.8f)
        {
            m_SerialComboNum++;
        }
        else if (m_SerialComboNum == 3 && m_ComboFeverTime <= 2.6f)
        {
            m_SerialComboNum++;
        }
        else if (m_SerialComboNum == 4 && m_ComboFeverTime <= 2.4f)
        {
            m_SerialComboNum++;
        }
        else if (m_SerialComboNum == 5 && m_ComboFeverTime <= 2.2f)
        {
            m_SerialComboNum++;
        }
        else if (m_SerialComboNum >= 6 && m_ComboFeverTime <= 2f)
        {
            m_SerialComboNum++;
        }
        else
        {
            m_SerialComboNum = 1;
        }

        Singleton<csGameManager>.Instance.m_AudioManager.PlayComboFever(m_SerialComboNum);

        // The bonus goes straight into m_ScoreInGame, so double score does not apply to it.
        // Lengths 2 to 7+ add 5 to 30 points, and the mode's time factor drops from 1 to 0.7.
        if (m_SerialComboNum == 2)
        {
            Singleton<csGameManager>.Instance.m_CurrentMode.m_TimeFator = 1f;
            csGameSettings.m_ScoreInGame = csGameSettings.m_ScoreInGame + 5;
            Singleton<csGameManager>.Instance.m_UIManager.ShowComboFever(0);
        }
        else if (m_SerialComboNum == 3)
        {
            Singleton<csGameManager>.Instance.m_CurrentMode.m_TimeFator = 0.9f;
            csGameSettings.m_ScoreInGame = csGameSettings.m_ScoreInGame + 10;
            Singleton<csGameManager>.Instance.m_UIManager.ShowComboFever(1);
        }
        else if (m_SerialComboNum == 4)
        {
            Singleton<csGameManager>.Instance.m_CurrentMode.m_TimeFator = 0.9f;
            csGameSettings.m_ScoreInGame = csGameSettings.m_ScoreInGame + 15;
            Singleton<csGameManager>.Instance.m_UIManager.ShowComboFever(2);
        }
        else if (m_SerialComboNum == 5)
        {
            Singleton<csGameManager>.Instance.m_CurrentMode.m_TimeFator = 0.9f;
            csGameSettings.m_ScoreInGame = csGameSettings.m_ScoreInGame + 20;
            Singleton<csGameManager>.Instance.m_UIManager.ShowComboFever(3);
        }
        else if (m_SerialComboNum == 6)
        {
            Singleton<csGameManager>.Instance.m_CurrentMode.m_TimeFator = 0.8f;
            csGameSettings.m_ScoreInGame = csGameSettings.m_ScoreInGame + 25;
        }
        else if (m_SerialComboNum >= 7)
        {
            // Percussion starts only when the chain first reaches exactly 7. Update stops it again
            // after a 2 s gap.
            if(m_SerialComboNum == 7 && !m_PlayPercussionAudio)
            {
                Singleton<csGameManager>.Instance.m_AudioManager.PlayPercussionAudio();
                m_PlayPercussionAudio = true;
            }
            Singleton<csGameManager>.Instance.m_CurrentMode.m_TimeFator = 0.7f;
            csGameSettings.m_ScoreInGame = csGameSettings.m_ScoreInGame + 30;
        }

        if(m_SerialComboNum >= 10)
        {
            // A chain of 10 or more unlocks the Combo sword, but only while that sword is still
            // UnInitialized.
            if(csPlayerData.GetSwordInfo(Sword.Combo).State == (int)SwordState.UnInitialized)
            {
                csPlayerData.UnlockSword(Sword.Combo);
            }
        }

        // The graphic index is the chain length minus 2, capped at 9. A chain of 5 shows index 3,
        // and a chain of 14 shows 9.
        if (m_SerialComboNum <= 11 && m_SerialComboNum >= 2)
        {
            Singleton<csGameManager>.Instance.m_UIManager.ShowComboFever(m_SerialComboNum - 2);
        }
        else if(m_SerialComboNum > 11 && m_SerialComboNum >= 2)
        {
            Singleton<csGameManager>.Instance.m_UIManager.ShowComboFever(9);
        }

        switch (Singleton<csGameManager>.Instance.m_SceneManager.m_CurrentScene)
        {
            case SceneType.ClassicModel:
                Singleton<csGameManager>.Instance.m_UIManager.m_ClassicInfoUI.UpdateScoreUI(csGameSettings.m_ScoreInGame);
                break;
            case SceneType.FreeModel:
                Singleton<csGameManager>.Instance.m_UIManager.m_FreeInfoUI.UpdateScoreUI(csGameSettings.m_ScoreInGame);
                break;
            case SceneType.TimeModel:
                Singleton<csGameManager>.Instance.m_UIManager.m_TimeInfoUI.UpdateScoreUI(csGameSettings.m_ScoreInGame);
                break;
        }

        m_ComboFeverTime = 0f;
    }
}
