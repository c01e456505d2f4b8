/*
 * Drives the free-mode panel. The time text is rewritten every frame from the game manager's
 * timer.
 */
using UnityEngine;
using UnityEngine.UI;

public class csFreeInfo : MonoBehaviour {
	public Text m_ScoreText;
	public Text m_BestScoreText;

	public Text m_TimeText;
	
	public void Init(){
		
		m_ScoreText.text = "0";
		m_BestScoreText.text = csPlayerData.ModeBestScore(SceneType.FreeModel).ToString();
	}

	void Update(){
		m_TimeText.text = Singleton<csGameManager>.Instance.m_Timer.FormatTime();
	}
	
	public void UpdateScoreUI(int score){
		m_ScoreText.text = score.ToString();
		
		// Shows the live score as the best once it beats the stored best, without saving it.
		if(score > csPlayerData.ModeBestScore(SceneType.FreeModel)){
			m_BestScoreText.text = score.ToString();
		}
	}
}
