/*
 * Loads the next scene in the background while the logo fades in, holds, and fades out.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


public class csLogo : MonoBehaviour {
	public Image m_Logo;
	public string m_NextSceneName = "MainMenu";
	private AsyncOperation async;

	IEnumerator Start () {
		async = SceneManager.LoadSceneAsync(m_NextSceneName);
		// Holds activation so the scene cannot switch until the fade ends, about three seconds in,
		// even if loading finishes earlier.
		async.allowSceneActivation = false;
		
		m_Logo.color = new Color (1f,1f,1f,0f);
		m_Logo.DOFade (1f, 1.0f);
		yield return new WaitForSeconds (2f);
		m_Logo.DOFade (0f, 1.0f);
		yield return new WaitForSeconds (1);
		async.allowSceneActivation = true;
	}
}
