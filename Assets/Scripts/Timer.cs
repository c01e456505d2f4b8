/*
 * Counts a number of seconds down to zero each frame while started and while no party state is
 * active, then stops itself at zero. As the time passes each whole second from 6 down to 2, it
 * plays the last-seconds sound, so a full countdown plays it five times.
 */
using UnityEngine;

public class Timer : MonoBehaviour {

	private bool m_Start;
	private float m_TotalTime = 0;
	private float m_PreTime;
	private int m_TargetTime = 6;

	public void StartTimer(float time){
		m_Start = true;
		m_TotalTime = time;
		m_TargetTime = 6;
	}

	public void ClearTimer(){
		m_Start = false;
		m_TotalTime = 0;
		m_TargetTime = 6;
	}
	
	// Update is called once per frame
	void Update () {
		if(m_Start && csGameSettings.m_InPartyState == PartyState.Null){
			if(m_TotalTime > 0){
				m_TotalTime -= Time.deltaTime;

				//Play sound effect while time is last 5 seconds
				if(m_PreTime>m_TargetTime && m_TotalTime<=m_TargetTime && m_TotalTime>1.0f){
					Singleton<csGameManager>.Instance.m_AudioManager.m_Last5SAudio.Play();
					m_TargetTime--;
				}

				m_PreTime = m_TotalTime;
			}
			else{
				m_TotalTime = 0f;
				m_Start = false;
			}
		}
	}

	public float GetTime(){
		return m_TotalTime;
	}

	public string FormatTime(){

		// Writes a literal 0 before the minute count, so 75.4 seconds gives "01:15".
		return string.Format("0{0}:{1:00}", (int)m_TotalTime / 60, (int)m_TotalTime % 60);

	}

	public void AddTime(float value){
		m_TotalTime += value;
		// Added whole seconds raise the sound threshold by the same amount, capped at 6. For
		// example, a target of 3 plus 5 seconds gives 8, which is clamped back to 6.
		m_TargetTime += (int)value;

		if(m_TargetTime > 6.0f)
			m_TargetTime = 6;
	}
}
