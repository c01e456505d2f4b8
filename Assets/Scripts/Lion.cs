using UnityEngine;

/// <summary>
/// Launches the fruit when the launch state is entered, unless the game is over. Either way it sets
/// EndLaunch so the animator can leave the state, and on exit it clears both launch flags so the
/// next BegainLaunch starts a fresh cycle.
/// </summary>
public class LionLaunch : StateMachineBehaviour {

    bool isLaunching = false;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) 
    {
        if (csGameSettings.m_CurrentGameState == GameState.GameOver)
        {
            CloseMouse(animator);
            return;
        }

		isLaunching = true;
        
        // The csLion is looked up on the animator's parent, so the Animator must sit on a child
        // object of the lion.
        animator.transform.parent.GetComponent<csLion>().LaunchFruit();

        CloseMouse(animator);
	}

	public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) 
    {
        if(isLaunching)
        {
            CloseMouse(animator);
        }
    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) 
    {
        animator.SetBool("BegainLaunch", false);
        animator.SetBool("EndLaunch", false);
    }

    void CloseMouse(Animator animator)
    {
        isLaunching = false;
        animator.SetBool("EndLaunch", true);
    }
}

/// <summary>
/// m_CanMove is true only between entering and leaving this animator state.
/// </summary>
public class LionMove : StateMachineBehaviour {

    bool m_CanMove;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) 
    {
        m_CanMove = true;
    }

    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) 
    {
    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) 
    {
        m_CanMove = false;
    }
}

/// <summary>
/// Swings m_FlyT back and forth about its local Y axis during play while the lion is free. Launch
/// stores the fruit type, stops the swing and sets BegainLaunch. The LionLaunch state then calls
/// LaunchFruit, so Launch must run first. The swing resumes once the animator returns to Idle.
/// </summary>
public class csLion : MonoBehaviour {

    public Transform m_LaunchPoint;
    public Animator m_LionAnim;
    private int m_FlyDir = 1;
    public Transform m_FlyT;
    public float m_FlySpeed;
    public float m_MinAngleYFlyT;
    public float m_MaxAngleYFlyT;
    private bool m_CanFly;
    public GameObject Effect1;
    public GameObject Effect2;
    public AudioSource m_LionJetFruitAudio, m_LionPrepareAudio;
    private bool m_ShowEffect;

	void Start () 
    {
        m_CanFly = true;
	}

    void Update()
    {
        if (csGameSettings.m_CurrentGameState == GameState.Gaming)
        {
            if(m_LionAnim.GetCurrentAnimatorStateInfo(0).IsName("Idle") && !m_CanFly)
            {
                m_CanFly = true;
            }
            else if(m_LionAnim.GetCurrentAnimatorStateInfo(0).IsName("ShakeHead") && m_CanFly)
            {
                m_CanFly = false;
            }

            if (m_CanFly)
            {
                // The direction flips only when the angle is past a bound and still moving toward
                // it, so an overshoot cannot toggle it every frame. For example, with a minimum of
                // -30 and a raw angle of 328 (-32), a direction of -1 becomes 1.
                if (Angle180(m_FlyT.localEulerAngles.y) < m_MinAngleYFlyT && m_FlyDir == -1)
                {
                    m_FlyDir = 1;
                }
                else if (Angle180(m_FlyT.localEulerAngles.y) > m_MaxAngleYFlyT && m_FlyDir == 1)
                {
                    m_FlyDir = -1;
                }
                // Lerp clamps its factor to 1, so each frame turns by deltaTime*m_FlySpeed
                // degrees, capped at 1 degree. At 60 fps with a speed of 60, that is the full 1
                // degree.
                m_FlyT.transform.localEulerAngles = Vector3.Lerp(m_FlyT.transform.localEulerAngles, m_FlyT.transform.localEulerAngles + Vector3.up * m_FlyDir, Time.deltaTime * m_FlySpeed);
            }
            else if(m_LionAnim.GetCurrentAnimatorStateInfo(0).IsName("ShakeHead") && !m_ShowEffect)
            {
                m_ShowEffect = true;
                Effect1.SetActive(true);
                Effect2.SetActive(true);
                m_LionPrepareAudio.Play();
            }
            else if(!m_LionAnim.GetCurrentAnimatorStateInfo(0).IsName("ShakeHead") && m_ShowEffect)
            {
                m_ShowEffect = false;
                Effect1.SetActive(false);
                Effect2.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Euler angles come back in the 0–360 range, so this maps them to -180–180 (350 becomes -10)
    /// before the limits are compared.
    /// </summary>
    float Angle180(float angle)
    {
        if (angle > 180f)
        {
            return angle - 360f;
        }
        else if (angle < -180f)
        {
            return angle + 360f;
        }
        return angle;
    }

    ObjectType m_CurrentFruit;

    public float m_Force;

    public void Launch(ObjectType type)
    {
        m_CanFly = false;

        m_CurrentFruit = csGameSettings.GetType(type);

        m_LionAnim.SetBool("BegainLaunch", true);
    }

    bool m_PlayedJetFruitAudio;

    // Bắn quả ra
    public void LaunchFruit()
    {
        m_LionJetFruitAudio.Play();

        csObjectsInGame newFruit = Singleton<csObjectPool>.Instance.GetObjectByType(m_CurrentFruit,
                                                                    m_LaunchPoint.position,
                                                                    m_LaunchPoint.rotation);
        // csGameMode counts a launched LianPu among the pipe fruit, so it is flagged like them to be
        // counted off when it is sliced or lands.
        newFruit.m_CreatedByGuanZi = m_CurrentFruit == ObjectType.LianPu;

        // VelocityChange ignores mass. Each torque axis is an int in -360..359 (Range excludes the
        // maximum), scaled to about ±3.6 of angular velocity on the fruit's local axes.
        newFruit.m_RigidBody.AddForce(m_LaunchPoint.forward * m_Force, ForceMode.VelocityChange);
        newFruit.m_RigidBody.AddRelativeTorque(new Vector3(Random.Range(-360, 360),
                                                            Random.Range(-360, 360),
                                                            Random.Range(-360, 360)) * 0.01f, ForceMode.VelocityChange);
    }
}
