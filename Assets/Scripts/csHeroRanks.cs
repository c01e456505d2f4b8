/*
 * Fills the three best-score texts from the stored best score of each mode.
 */
using UnityEngine;
using UnityEngine.UI;

public class csHeroRanks : MonoBehaviour {
	public Text m_ClassicScoreText;
	public Text m_FreeScoreText;
	public Text m_TimeScoreText;

	public void RefresHeroRanks(){
		m_ClassicScoreText.text = csPlayerData.ModeBestScore(SceneType.ClassicModel).ToString();
		m_FreeScoreText.text = csPlayerData.ModeBestScore(SceneType.FreeModel).ToString();
		m_TimeScoreText.text = csPlayerData.ModeBestScore(SceneType.TimeModel).ToString();
	}
}
