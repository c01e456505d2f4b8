/*
 * Advances the particle system by real time, so it keeps playing while Time.timeScale is zero.
 */
using UnityEngine;

public class csUnscaledEffects : MonoBehaviour
{
	private ParticleSystem m_Effect;

	void Awake(){
		m_Effect = GetComponent<ParticleSystem>();
	}

	void Update(){
		m_Effect.Simulate(Time.unscaledDeltaTime, true, false);
	}
}
