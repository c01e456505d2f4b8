/*
 * Holds inspector-assigned audio sources and drives them with DOTween volume fades. Fade-ins start
 * playback and ramp the volume to 0.1. Fade-outs ramp it to 0 and stop the source when the tween
 * completes.
 */
using UnityEngine;
using DG.Tweening;

public class csAudioManager : MonoBehaviour
{
    public AudioSource m_MenuBGMusic;
    public AudioSource m_StartGameAudio;
    public AudioSource m_EndGameAudio;
    public AudioSource m_EndGameMenuAudio;
    public AudioSource m_ScrollOpenAudio;
    public AudioSource m_Last5SAudio;
    public AudioSource[] m_ComboAudios;
    public AudioSource m_NewRecordAudio;
    public AudioSource m_PercussionAudio;

    public void FadeInMenuBGMusic(float time)
    {
        m_MenuBGMusic.Play();
        m_MenuBGMusic.DOFade(0.1f, time);
    }

    public void FadeOutMenuBGMusic(float time)
    {
        m_MenuBGMusic.DOFade(0, time).OnComplete(() =>
        {
            m_MenuBGMusic.Stop();
        });
    }

    public void FadeInEndGameMusic(float time)
    {
        m_EndGameMenuAudio.Play();
        m_EndGameMenuAudio.DOFade(0.1f, time);
    }

    public void FadeOutEndGameMusic(float time)
    {
        m_EndGameMenuAudio.DOFade(0, time).OnComplete(() =>
        {
            m_EndGameMenuAudio.Stop();
        });
    }

    public void PlayComboFever(int num)
    {
        // Maps a combo count to a clip: counts 1 to 6 use indices 0 to 5, and 7 or more all use
        // index 6. So m_ComboAudios needs at least seven entries, and num must be at least 1.
        if (num < 7)
        {
            m_ComboAudios[num - 1].Play();
        }
        else
        {
            m_ComboAudios[6].Play();
        }
    }

    public void PlayPercussionAudio()
    {
        // The isPlaying check keeps repeated calls from restarting the clip. The volume is set
        // back to 1 because StopPercussionAudio leaves it faded to 0.
        if (!m_PercussionAudio.isPlaying)
        {
            m_PercussionAudio.volume = 1;
            m_PercussionAudio.Play();
        }
    }

    public void StopPercussionAudio()
    {
        m_PercussionAudio.DOFade(0, 3).OnComplete(() =>
        {
            m_PercussionAudio.Stop();
        });
    }
}
