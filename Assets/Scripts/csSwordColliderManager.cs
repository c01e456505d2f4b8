/*
 * Picks one sword collider each frame, based on how the hand's reference point moves. The point's
 * speed and direction choose slice, impale or flick. Each helper turns on exactly one of the three
 * colliders and turns off the other two.
 */
using UnityEngine;

public class csSwordColliderManager : MonoBehaviour
{
    public GameObject m_SliceCollider;
    public GameObject m_FlickCollider;
    public GameObject m_ImpaleCollider;

    //Calculate hand's direction
    public Transform m_PointT;
    Vector3 m_LastFramePointPos;
    public Vector3 m_Velocity;

    private void Update()
    {
        //Calculate point velocity vector
        m_Velocity = (m_PointT.position - m_LastFramePointPos) / Time.deltaTime;
        m_LastFramePointPos = m_PointT.position;

        // Slow motion, under 0.3 m/s, always flicks. Otherwise moving within 30° of the point's
        // down axis slices, and moving within 10° of its forward axis impales. Any other direction
        // flicks.
        if (m_Velocity.magnitude < 0.3f)
        {
            Flick();
        }
        else if (Vector3.Angle(m_Velocity, -m_PointT.up) < 30)
        {
            Slice();
        }
        else if (Vector3.Angle(m_Velocity, m_PointT.forward) < 10)
        {
            Impale();
        }
        else
        {
            Flick();
        }
    }

    void Slice()
    {
        m_SliceCollider.SetActive(true);
        m_FlickCollider.SetActive(false);
        m_ImpaleCollider.SetActive(false);
    }

    void Flick()
    {
        m_SliceCollider.SetActive(false);
        m_FlickCollider.SetActive(true);
        m_ImpaleCollider.SetActive(false);
    }

    void Impale()
    {
        m_SliceCollider.SetActive(false);
        m_FlickCollider.SetActive(false);
        m_ImpaleCollider.SetActive(true);
    }
}
