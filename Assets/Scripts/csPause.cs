/*
 * Runs the pause menu: it opens or closes the panel and uses touchpad swipes to move a highlight
 * over three buttons. A touchpad press acts on the highlighted button. Input is ignored until the
 * opening tween completes and again from the moment Hide is called.
 */
using UnityEngine;
using DG.Tweening;

public class csPause : MonoBehaviour {
	public CanvasGroup m_ViewAreaCanvans;
	public RectTransform m_ViewAreaRT;
	public csButtonDetail[] m_PauseBtn;
	private int m_CurrentBtnIndex = 0;
	private bool m_InGame;
	private bool m_CanSelect = false;

	public void Show(bool ingame){
		m_ViewAreaCanvans.alpha = 1f;
		m_CurrentBtnIndex = 0;
		m_InGame = ingame;
		
		// Button 1 is shown only in game, so outside a game the panel is shorter and navigation
		// skips index 1.
		m_PauseBtn[1].gameObject.SetActive(ingame);
		m_PauseBtn[2].gameObject.SetActive(true);
		
		if(ingame){
			m_ViewAreaRT.DOSizeDelta(new Vector2(74f,84.8f),0.15f).OnComplete(()=>{
				m_CanSelect = true;
				m_PauseBtn[0].OnSelect();
			});
		}
		else{
			m_ViewAreaRT.DOSizeDelta(new Vector2(74f,58f),0.15f).OnComplete(()=>{
				m_CanSelect = true;
				m_PauseBtn[0].OnSelect();
			});
		}
	}

	public void Hide(){
		// Input is disabled before the close tween so a press cannot act on a closing panel.
		m_CanSelect = false;
		m_PauseBtn[0].DeSelect();
		m_PauseBtn[1].DeSelect();
		m_PauseBtn[2].DeSelect();
		m_ViewAreaRT.DOSizeDelta(new Vector2(74f,0f),0.15f).OnComplete(()=>{
			m_ViewAreaCanvans.alpha = 0f;
		});
	}

	void Update(){
		if(!m_CanSelect)
			return;

		//Touchpad press down
		if(csInputManager.instance.GetTouchpadPressedDown()){
			switch(m_CurrentBtnIndex){
			case 0:
				Singleton<csGameManager>.Instance.GameResume();
				break;
			case 1:
				Singleton<csGameManager>.Instance.GameRestart();
				break;
			case 2:
				// In game, the third button returns to the game manager; outside a game, it quits
				// the application.
				if(m_InGame){
					Singleton<csGameManager>.Instance.GameQuit();
				}
				else{
					Application.Quit();
				}
				break;
			}
		}
		//Swipe
		else{
			//InGame state
			if(m_InGame){
				//Swip Down way
				if(csInputManager.instance.GetSwipeDown()){
					m_PauseBtn[m_CurrentBtnIndex].DeSelect();
					
					// Steps one button at a time, clamped to 0..2. Swiping down at 2 stays at 2;
					// DeSelect then OnSelect on the same button keeps it highlighted.
					if(m_CurrentBtnIndex < 2){
						m_CurrentBtnIndex++;
					}
					else{
						m_CurrentBtnIndex = 2;
					}
					
					m_PauseBtn[m_CurrentBtnIndex].OnSelect();
				}
				//Swip Up Way
				else if(csInputManager.instance.GetSwipeUp()){
					m_PauseBtn[m_CurrentBtnIndex].DeSelect();
					
					if(m_CurrentBtnIndex > 0){
						m_CurrentBtnIndex--;
					}
					else{
						m_CurrentBtnIndex = 0;
					}
					
					m_PauseBtn[m_CurrentBtnIndex].OnSelect();
				}
			}
			//Non-Ingame state
			else{
				//Swip Down way
				if(csInputManager.instance.GetSwipeDown()){
					m_PauseBtn[m_CurrentBtnIndex].DeSelect();
					
					// Steps by two so the hidden button 1 is skipped: 0 goes to 2, and a swipe up
					// from 2 goes back to 0.
					if(m_CurrentBtnIndex < 2){
						m_CurrentBtnIndex+=2;
					}
					else{
						m_CurrentBtnIndex = 2;
					}
					
					m_PauseBtn[m_CurrentBtnIndex].OnSelect();
				}
				//Swip Up Way
				else if(csInputManager.instance.GetSwipeUp()){
					m_PauseBtn[m_CurrentBtnIndex].DeSelect();
					
					if(m_CurrentBtnIndex > 0){
						m_CurrentBtnIndex-=2;
					}
					else{
						m_CurrentBtnIndex = 0;
					}
					
					m_PauseBtn[m_CurrentBtnIndex].OnSelect();
				}
			}
		}
	}
}
