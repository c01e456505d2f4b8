/*
 * Plays the end-of-round sequence: a game-over label, the leaderboard scroll with up to seven
 * ranked rows, an exit button, and the retry button for the current mode.
 * csGameSettings.m_IsLoading stays true until the sequence finishes. HideGameOverUI reverses the
 * sequence, resets the buttons to a near-zero scale and inactive, and then calls back.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections.Generic;

public class csGameOver : MonoBehaviour {
	public Transform m_GameOverT;
	public Transform m_ExitT;
	public GameObject m_FuseObj;
	
	public Transform m_ClassicRetryT;
	public Transform m_FreeRetryT;
	public Transform m_TimeRetryT;
	
	public Transform m_LeaderboardRT;
	public RectTransform m_BackgroundRT;
	public CanvasGroup m_DataGridCanvas;
	public Text[] m_RankText;
	public Text[] m_ScoreText;
	public Color m_NormalDataColor;
	public Color m_MineDataColor;
	public ParticleSystem m_BestScoreEffect;

	public void ShowGameOverUI(){
		// Marks loading for the whole animation; the flag is cleared only at the end of
		// ShowGameOverUIAnim.
		csGameSettings.m_IsLoading = true;
		// The object must be active before StartCoroutine, because Unity cannot start a coroutine
		// on an inactive object.
		gameObject.SetActive(true);
		StartCoroutine(ShowGameOverUIAnim());
	}
	IEnumerator ShowGameOverUIAnim(){
		//Show Game Over
		m_GameOverT.DOScale(1f,0.2f).SetEase(Ease.OutBack);
		
		// The label stays up for about one second after its 0.2 s pop-in before it shrinks.
		yield return new WaitForSeconds(1.2f);
		m_GameOverT.DOScale(0f,0.2f).SetEase(Ease.InBack);
		yield return new WaitForSeconds(0.3f);
		Singleton<csGameManager>.Instance.m_AudioManager.FadeInEndGameMusic(0.5f);
		//Show Leaderboard
		m_LeaderboardRT.DOScale(Vector3.one, 0.5f);
		yield return new WaitForSeconds(0.5f);
		Singleton<csGameManager>.Instance.m_AudioManager.m_ScrollOpenAudio.Play();
		m_BackgroundRT.DOSizeDelta(new Vector2(128.5f,156.3f),0.6f).SetEase(Ease.OutBack);
		yield return new WaitForSeconds(0.6f);
		//Get Leaderboard Data
		List<LeaderboardData> data = csPlayerData.GetScore(Singleton<csGameManager>.Instance.m_SceneManager.m_CurrentScene, csGameSettings.m_ScoreInGame);
		
		// Assumes the rank and score arrays hold at least seven entries. Rows beyond data.Count
		// are blanked so earlier results do not show.
		for(int i=0;i<7;i++){
			if(i< data.Count){
				m_RankText[i].text = data[i].Rank.ToString();
				m_ScoreText[i].text = data[i].Score.ToString();
				
				//Set color base one whether your data
				if(data[i].IsMine){
					// A player entry in the top row counts as a new record and plays the record
					// sound and effect.
					if(i==0){
						Singleton<csGameManager>.Instance.m_AudioManager.m_NewRecordAudio.Play ();
						m_BestScoreEffect.Play();
					}
					m_RankText[i].color = m_MineDataColor;
					m_ScoreText[i].color = m_MineDataColor;
				}
				else{
					m_RankText[i].color = m_NormalDataColor;
					m_ScoreText[i].color = m_NormalDataColor;
				}
			}
			else{
				m_RankText[i].text = string.Empty;
				m_ScoreText[i].text = string.Empty;
			}
		}
		
		m_DataGridCanvas.DOFade(1f,0.15f);
		
		
		//Show Menu Item
		m_ExitT.gameObject.SetActive(true);
		m_ExitT.DOScale(1.6f,0.15f);
		
		// Only the retry button for the current mode is shown. Any other scene type shows just the
		// exit button.
		switch(Singleton<csGameManager>.Instance.m_SceneManager.m_CurrentScene){
		case SceneType.ClassicModel:
			m_ClassicRetryT.gameObject.SetActive(true);
			m_ClassicRetryT.DOScale(1.6f,0.15f);
			break;
		case SceneType.FreeModel:
			m_FreeRetryT.gameObject.SetActive(true);
			m_FreeRetryT.DOScale(1.6f,0.15f);
			break;
		case SceneType.TimeModel:
			m_TimeRetryT.gameObject.SetActive(true);
			m_TimeRetryT.DOScale(1.6f,0.15f);
			break;
		}
		
		yield return new WaitForSeconds(0.15f);
		m_FuseObj.SetActive(true);
		csGameSettings.m_IsLoading = false;
	}

	public void HideGameOverUI(System.Action callback){
		StartCoroutine(HideGameOverUIAnim(callback));
	}

	IEnumerator HideGameOverUIAnim(System.Action callback){
		// The data grid is hidden at once instead of fading.
		m_DataGridCanvas.alpha=0f;
		
		//Hide Leaderboard
		m_BackgroundRT.DOSizeDelta(new Vector2(128.5f,42f),0.6f).SetEase(Ease.OutBack);
		yield return new WaitForSeconds(0.6f);
		m_LeaderboardRT.DOScale(Vector3.zero, 0.5f);
		yield return new WaitForSeconds(0.5f);
		// Deactivating the object stops later coroutine steps. Every line after this one runs in
		// the same step only because no yield follows.
		this.gameObject.SetActive(false);
		
		//Hide all item
		m_ExitT.localScale = Vector3.one*0.01f;
		m_ClassicRetryT.localScale = Vector3.one*0.01f;
		m_FreeRetryT.localScale = Vector3.one*0.01f;
		m_TimeRetryT.localScale = Vector3.one*0.01f;
		m_FuseObj.SetActive(false);
		
		m_ExitT.gameObject.SetActive(false);
		m_ClassicRetryT.gameObject.SetActive(false);
		m_FreeRetryT.gameObject.SetActive(false);
		m_TimeRetryT.gameObject.SetActive(false);

		if(callback != null){
			callback();
		}
	}
}
