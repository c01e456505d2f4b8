/*
 * Drives the time-mode panel. The time text is rewritten every frame from the game manager's
 * timer.
 */
using UnityEngine;
using UnityEngine.UI;

public class csTimeInfo : MonoBehaviour {

	public Text m_ScoreText;
	public Text m_BestScoreText;
	public Text m_TimeText;
	
	public void Init(){
	
		m_ScoreText.text = "0";
		m_BestScoreText.text = csPlayerData.ModeBestScore(SceneType.TimeModel).ToString();
	}

	void Update(){
		m_TimeText.text = Singleton<csGameManager>.Instance.m_Timer.FormatTime();
	}

	void UpdateTimeUI(float t){
		// Uses the same format as Timer.FormatTime, for example 125.7 gives "02:05".
		m_TimeText.text = string.Format("0{0}:{1:00}", (int)t / 60, (int)t % 60);
	}
	
	public void UpdateScoreUI(int score){
		m_ScoreText.text = score.ToString();
		
		// Shows the live score as the best once it beats the stored best, without saving it.
		if(score > csPlayerData.ModeBestScore(SceneType.TimeModel)){
			m_BestScoreText.text = score.ToString();
		}
	}
}
