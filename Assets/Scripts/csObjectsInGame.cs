/*
 * Base for pooled in-game objects. Awake calls the overridable InitRef so subclasses can cache
 * their own components. Init places a pooled object and clears its motion before launch. Reset
 * deactivates the object, parks it under the pool and clears its physics and flags. The bomb and
 * fruit classes do their own cleanup first and call this Reset last.
 */
using UnityEngine;

public class csObjectsInGame : MonoBehaviour
{
    public ObjectType m_Type;
    public Rigidbody m_RigidBody;
    public Collider m_Collider;
    public FruitState m_FruitState;
    public csSword m_ImpaledSword;

    public bool m_CreatedByGuanZi;

    private void Awake()
    {
        InitRef();
    }
    public virtual void InitRef()
    {
        m_RigidBody = GetComponent<Rigidbody>();
        m_Collider = GetComponent<Collider>();
    }

    public virtual void Init(Vector3 postion, Quaternion rotation)
    {
        transform.position = postion;
        transform.rotation = rotation;
        m_RigidBody.velocity = Vector3.zero;
        m_RigidBody.angularVelocity = Vector3.zero;
        m_RigidBody.useGravity = true;
        m_Collider.isTrigger = false;
    }

    public virtual void Reset()
    {
        gameObject.SetActive(false);
        // The object is parked at the pool's origin with its motion cleared, so the next Init
        // starts from a known state.
        transform.SetParent(Singleton<csObjectPool>.Instance.transform);
        transform.localPosition = Vector3.zero;
        transform.localRotation = Quaternion.identity;
        m_RigidBody.useGravity = true;
        m_RigidBody.velocity = Vector3.zero;
        m_RigidBody.angularVelocity = Vector3.zero;
        m_Collider.enabled = true;
        m_Collider.isTrigger = false;
        m_CreatedByGuanZi = false;
    }
}
