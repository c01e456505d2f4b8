/*
 * Fades a full-screen black sprite by tweening its alpha, and calls the callback when the tween
 * completes.
 */
using UnityEngine;
using DG.Tweening;

public class csFadeManager : Singleton<csFadeManager> {
	private SpriteRenderer m_FadeImg;

	private void Awake(){
		m_FadeImg = GetComponent<SpriteRenderer>();
	}

	public void FadeIn(float time, TweenCallback callback){
		// The colour is set first, so each fade starts from a known alpha whatever the previous
		// state was.
		m_FadeImg.color = new Color(0f,0f,0f,1f);
		m_FadeImg.DOFade(0f,time).OnComplete(()=>{
			if(callback != null){
				callback();
			}
			});
	}

	public void FadeOut(float time, TweenCallback callback){
		m_FadeImg.color = new Color(0f,0f,0f,0f);
		m_FadeImg.DOFade(1f,time).OnComplete(()=>{
			if(callback != null){
				callback();
			}
		});
	}
}
