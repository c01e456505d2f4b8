/*
 * Drives a hand Rigidbody toward a tracked controller's pose each physics step, and uses the hand
 * trigger to swap swords with the sword area the hand is touching. The trigger callbacks record at
 * most one current area. The flex check reads that area to equip its sword into an empty hand, or
 * to return the held sword to a matching empty area. A grab/release hysteresis keeps one squeeze
 * from acting twice.
 */
using UnityEngine;

public class csGrabSword : MonoBehaviour
{
    [SerializeField]
    protected bool m_parentHeldObject = false;
    [SerializeField]
    protected Transform m_gripTransform = null;
    [SerializeField]
    protected Collider[] m_grabVolumes = null;
    [SerializeField]
    protected OVRInput.Controller m_controller;
    [SerializeField]
    protected Transform m_parentTransform;
    /// <summary>
    /// Local pose captured in Awake and composed with the controller pose, so the hand keeps its
    /// placed offset from the tracked point.
    /// </summary>
    protected Quaternion m_anchorOffsetRotation;
    protected Vector3 m_anchorOffsetPosition;
    protected float m_prevFlex;
    protected OVRGrabbable m_grabbedObj = null;
    private Vector3 m_grabbedObjectPosOff;
    private Quaternion m_grabbedObjectRotOff;

    public float grabBegin = 0.55f;
    public float grabEnd = 0.35f;
    public AudioSource m_GetupSwordAudio;
    public AudioSource m_PutDownSwordAudio;
    public AudioSource m_TouchedAudio;

    /// <summary>
    /// Cleared by any grab attempt, and set again only once the trigger falls back through grabEnd.
    /// </summary>
    private bool m_CanGrab = true;
    private csSwordArea m_CurrentSwordArea;

    void Awake()
    {
        // Get the initial start position and rotation
        m_anchorOffsetPosition = transform.localPosition;
        m_anchorOffsetRotation = transform.localRotation;
    }

    void Start()
    {
        // Set the parent transform, which should be OVRCameraRig
        if (m_parentTransform == null)
        {
            if (gameObject.transform.parent != null)
            {
                m_parentTransform = gameObject.transform.parent.transform;
            }
            else
            {
                // With no parent, a new transform at the world origin is used, so controller
                // positions are applied as world coordinates.
                m_parentTransform = new GameObject().transform;
                m_parentTransform.position = Vector3.zero;
                m_parentTransform.rotation = Quaternion.identity;
            }
        }
    }

    // Hands follow the touch anchors by calling MovePosition each frame to reach the anchor
    // This is done instead of parenting to achieve workable physics. If you don't require physics on
    // your hands or held objects, you may wish to switch to parenting
    void FixedUpdate()
    {
        Vector3 destPos = OVRInput.GetLocalControllerPosition(m_controller);
        Quaternion destRot = OVRInput.GetLocalControllerRotation(m_controller);

        Vector3 posWithOffset = m_anchorOffsetPosition + destPos;
        // The offset plus the controller position is in rig space; TransformPoint turns it into
        // the world target.
        Vector3 destPosWorld = m_parentTransform.TransformPoint(posWithOffset);
        Quaternion destRotWorld = m_parentTransform.rotation * destRot * m_anchorOffsetRotation;
        GetComponent<Rigidbody>().MovePosition(destPosWorld);
        GetComponent<Rigidbody>().MoveRotation(destRotWorld);

        // After the next step, m_prevFlex holds this step's trigger value while the local holds
        // last step's, and the edge checks compare the two.
        float prevFlex = m_prevFlex;
        // Update values from inputs
        m_prevFlex = OVRInput.Get(OVRInput.Axis1D.PrimaryHandTrigger, m_controller);
        CheckForGrabOrRelease(prevFlex);
    }

    protected void CheckForGrabOrRelease(float prevFlex)
    {
        // Grabbing runs only inside a sword area; rearming runs anywhere, so a trigger released
        // elsewhere still rearms it.
        if (m_CurrentSwordArea == null && m_CanGrab)
            return;

        // Fires only on the upward crossing: last 0.5 and now 0.6 grabs, while last 0.6 and now
        // 0.7 does not. The gap down to grabEnd stops jitter near a single threshold from
        // retriggering. m_CurrentSwordArea is non-null here because the early return covered that
        // case.
        if (m_prevFlex >= grabBegin && prevFlex < grabBegin && m_CanGrab)
        {
            m_CanGrab = false;
            Sword hand = csPlayerData.GetHandSword(m_controller);
            if (hand == Sword.None)
            {
                if (m_CurrentSwordArea.m_Sword != Sword.None)
                {
                    m_GetupSwordAudio.Play();
                    Singleton<csGameManager>.Instance.m_SwordManager.EquipSword(m_CurrentSwordArea.m_Sword, m_controller);
                    m_TouchedAudio.Play();
                }
            }
            else
            {
                if (m_CurrentSwordArea.m_Sword == Sword.None)
                {
                    // Either Normal sword may go back into slot 0 or slot 1.
                    if (hand == Sword.Normal0 || hand == Sword.Normal1)
                    {
                        if (m_CurrentSwordArea.m_Index == 0 || m_CurrentSwordArea.m_Index == 1)
                        {
                            m_PutDownSwordAudio.Play();
                            Singleton<csGameManager>.Instance.m_SwordManager.NonEquipSword(m_CurrentSwordArea.m_Index, csPlayerData.GetHandSword(m_controller), m_controller);
                            return;
                        }
                    }
                    // Other swords match a slot by enum value minus one: a sword whose value is 3
                    // fits the area with index 2.
                    if ((int)hand - 1 == m_CurrentSwordArea.m_Index)
                    {
                        m_PutDownSwordAudio.Play();
                        Singleton<csGameManager>.Instance.m_SwordManager.NonEquipSword(m_CurrentSwordArea.m_Index, csPlayerData.GetHandSword(m_controller), m_controller);
                    }
                }
            }
        }
        else if (m_prevFlex <= grabEnd && prevFlex > grabEnd && !m_CanGrab)
        {
            m_CanGrab = true;
        }
    }

    void OnTriggerEnter(Collider otherCollider)
    {
        // Get the grab trigger
        if (otherCollider.CompareTag("EquipSword") && m_CurrentSwordArea == null)
        {
            m_CurrentSwordArea = otherCollider.GetComponent<csSwordArea>();
            otherCollider.GetComponent<csSwordArea>().OnSelect();
        }
    }

    void OnTriggerExit(Collider otherCollider)
    {
        // Only leaving the selected area clears it.
        if (otherCollider.CompareTag("EquipSword") && m_CurrentSwordArea != null && otherCollider.GetComponent<csSwordArea>() == m_CurrentSwordArea)
        {
            m_CurrentSwordArea.DeSelect();
            m_CurrentSwordArea = null;
        }
    }
}
