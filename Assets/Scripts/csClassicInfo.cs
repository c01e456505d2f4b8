/*
 * Drives the classic-mode panel: three life slots, the current score, and the best score.
 */
using UnityEngine;
using UnityEngine.UI;

public class csClassicInfo : MonoBehaviour {
	public Image[] m_HPFilledList;
	public Image[] m_HPEmptyFilledList;
	public Text m_ScoreText;
	public Text m_BestScoreText;

	public void Init(){
			// Both image arrays need at least three entries.
			for(int i=0;i<3;i++){
				m_HPFilledList[i].enabled = true;
				m_HPEmptyFilledList[i].enabled = false;
			}
			
			m_ScoreText.text = "0";
			m_BestScoreText.text = csPlayerData.ModeBestScore(SceneType.ClassicModel).ToString();
	}

	public void UpdateHP(int hp){
		for(int i=0;i<3;i++){
			// Slots with an index below hp show as filled. For example, hp 1 fills slot 0 and
			// empties slots 1 and 2.
			if(i<hp){
				m_HPFilledList[i].enabled = true;
				m_HPEmptyFilledList[i].enabled = false;
			}
			else{
				m_HPFilledList[i].enabled = false;
				m_HPEmptyFilledList[i].enabled = true;
			}
		}
	}

	public void UpdateScoreUI(int score){
		m_ScoreText.text = score.ToString();
		
		// Only the displayed best changes here; the stored best is left untouched.
		if(score > csPlayerData.ModeBestScore(SceneType.ClassicModel)){
			m_BestScoreText.text = score.ToString();
		}
	}
}
