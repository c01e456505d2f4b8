/*
 * Launches a pooled fruit or bomb with a random speed, a slight random tilt and a random spin,
 * then plays one of three launch sounds chosen by object type. Awake must run first so the child
 * audio sources and the cached transform are set.
 */
using UnityEngine;

public class csFruitLauncher : MonoBehaviour {
	public float force;
	public float forceMin;
	public float forceMax;

	/// <summary>
	/// Negative z offsets tilt the launch slightly along local z.
	/// </summary>
	[Range(0,-0.001f)]
	public float minZValue;

	[Range(0,-0.001f)]
	public float maxZValue;
	private AudioSource m_Audio1;
	private AudioSource m_Audio2;
	private AudioSource m_Audio3;
	private Transform m_ThisT;
	public float m_TorqueFactor = 0.1f;

	void Awake(){
		m_ThisT = transform;
		m_Audio1 = this.transform.GetChildComponent<AudioSource>("LaunchAudio1");
		m_Audio2 = this.transform.GetChildComponent<AudioSource>("LaunchAudio2");
		m_Audio3 = this.transform.GetChildComponent<AudioSource>("LaunchAudio3");
	}

	public void Launch(ObjectType fruittype){
		// The force field is overwritten on every launch, so only forceMin and forceMax matter.
		force = Random.Range(forceMin, forceMax);
		float zValue = Random.Range(minZValue, maxZValue);
		// The local launch direction points mostly up, with a small z lean.
		Vector3 direction = new Vector3(0f,0.75f,zValue);

		//Add Object
		csObjectsInGame objectInGame;
		objectInGame = Singleton<csObjectPool>.Instance.GetObjectByType(fruittype,m_ThisT.position,Quaternion.identity);

		//Change Tag if Your are in PartyState
		if(csGameSettings.m_InPartyState != PartyState.Null){
			objectInGame.tag = "PartyFruit";
		}
		//Add Round Force to Object
		objectInGame.m_RigidBody.velocity = m_ThisT.TransformDirection(direction*force*0.025f);
		// The integer Random.Range excludes its upper bound, so each spin axis ranges from -360 to
		// 359 before scaling. VelocityChange makes the result independent of mass.
		objectInGame.m_RigidBody.AddRelativeTorque(new Vector3(Random.Range(-360,360),Random.Range(-360,360),Random.Range(-360,360))*m_TorqueFactor, ForceMode.VelocityChange);

		// The bomb uses the third sound. Banana, kiwi, peach, pear, strawberry and blueberry use
		// the second. All other types use the first.
		switch (fruittype) {
			case ObjectType.Apple:
				m_Audio1.Play();
				break;
			case ObjectType.Pineapple:
				m_Audio1.Play();
				break;
			case ObjectType.Watermelon:
				m_Audio1.Play();
				break;
			case ObjectType.Orange:
				m_Audio1.Play();
				break;
			case ObjectType.Banana:
				m_Audio2.Play();
				break;
			case ObjectType.Kiwi:
				m_Audio2.Play();
				break;
			case ObjectType.Peach:
				m_Audio2.Play();
				break;
			case ObjectType.Pear:
				m_Audio2.Play();
				break;
			case ObjectType.Strawberry:
				m_Audio2.Play();
				break;
			case ObjectType.Bomb:
				m_Audio3.Play();
				break;
			case ObjectType.Blueberry:
				m_Audio2.Play();
				break;
			default:
				m_Audio1.Play();
				break;
		}
	}
}
