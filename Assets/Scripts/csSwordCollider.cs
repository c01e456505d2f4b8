/*
 * Turns contacts on one blade collider into slices. In the main menu or at game over, any whole
 * fruit or bomb is sliced with no speed test. During play, the sword's smoothed velocity must pass
 * CanSlice. Fruit slices are queued on the sword and cut in its LateUpdate, while bomb slices go
 * straight to csSword.HandleSlice. The pose saved in LateUpdate places the blade tip for the speed
 * and angle tests.
 */
using UnityEngine;
using NobleMuffins.TurboSlicer;

/// <summary>
/// Immutable record of a cut point and its sliceable target; queued here and consumed by
/// csSword.LateUpdate.
/// </summary>
public class PendingSlice
{
    public readonly Vector3 point;
    public readonly ISliceable target;
    public PendingSlice(Vector3 _point, ISliceable _target)
    {
        this.point = _point;
        this.target = _target;
    }
}

public class csSwordCollider : MonoBehaviour
{
    /// <summary>
    /// Set by csSword when the blade has faded in and cleared when it is hidden.
    /// </summary>
    public csSword m_Sword;

    public Collider m_Collider;
    public Rigidbody m_Rigidbody;

    /// <summary>
    /// Pose saved after movement each frame; m_LastPos + m_LastForward * m_Length locates the blade
    /// tip.
    /// </summary>
    protected Vector3 m_LastPos = Vector3.zero;
    protected Vector3 m_LastForward = Vector3.zero;

    private void Awake()
    {
        m_Rigidbody = GetComponent<Rigidbody>();
        m_Collider = GetComponent<Collider>();
    }

    private void LateUpdate()
    {
        m_LastPos = transform.position;
        m_LastForward = transform.forward;
    }

    private void OnTriggerEnter(Collider other)
    {
        HandleCollision(other);
    }

    private void OnCollisionEnter(Collision other)
    {
        HandleCollision(other.collider);
    }

    /// <summary>
    /// Rechecking on stay lets a fruit already inside be cut once the swing becomes fast enough.
    /// </summary>
    private void OnTriggerStay(Collider other)
    {
        HandleCollision(other, true);
    }

    void HandleCollision(Collider other, bool stay = false)
    {
        // Every contact is ignored while loading.
        if (csGameSettings.m_IsLoading)
        {
            return;
        }
        Rigidbody objRigBody = other.GetComponent<Rigidbody>();

        if (csGameSettings.m_CurrentGameState == GameState.MainMenu || csGameSettings.m_CurrentGameState == GameState.GameOver)
        {
            //判断为定义为Fruit或Bomb物体
            if (other.CompareTag("WholeFruit"))
            {
                csObjectsInMenu obj = other.gameObject.GetComponent<csObjectsInMenu>();
                HandleFruitSlice(other, obj);
            }
            else if (other.CompareTag("Bomb"))
            {
                HandleBombSlice(other);
            }
        }
        else
        {
            csObjectsInGame obj = other.gameObject.GetComponent<csObjectsInGame>();
            if (other.CompareTag("WholeFruit") || other.CompareTag("PartyFruit"))
            {
                // The Sliced state set by HandleFruitSlice stops an in-game fruit from being
                // sliced twice.
                if (CanSlice(objRigBody, obj))
                {
                    if (obj.m_FruitState != FruitState.Sliced)
                    {
                        HandleFruitSlice(other, null, obj);
                    }
                }
            }
            else if (other.CompareTag("Bomb"))
            {
                if (CanSlice(objRigBody, obj))
                {
                    HandleBombSlice(other);
                }
            }
        }        
    }

    /// <summary>
    /// The object must lie ahead of the tip, with a dot product of at least 0.1. Forward sword
    /// speed plus a quarter of the object's speed toward the blade, minus 0.45 times the spin rate,
    /// must then reach minPokeSpeed. For example, 1.2 + 0.5 - 0.9 = 0.8 fails against 1.
    /// </summary>
    private bool CanImpale(Rigidbody rig)
    {
        Vector3 tip = m_LastPos + m_LastForward * m_Sword.m_Length;
        float sliceAngelDotCorrectionForPoking = Vector3.Dot((rig.position - tip).normalized, transform.forward);
        if (sliceAngelDotCorrectionForPoking < 0.1f)
            return false;       // wrong sword orientation

        float forwardSwordSpeed = Vector3.Dot(m_Rigidbody.velocity, transform.forward);
        float relProjectileSpeed = Vector3.Dot(rig.velocity, -transform.forward) * 0.25f;
        float rotationalVelocityCorrection = m_Rigidbody.angularVelocity.magnitude * 0.45f;
        return (relProjectileSpeed + forwardSwordSpeed - rotationalVelocityCorrection) >= m_Sword.minPokeSpeed;
    }

    private bool CanSlice(Rigidbody rig, csObjectsInGame fruit = null)
    {
        // The extra minimum is minBombSliceSpeed for bombs, minSkewerSliceSpeed for a fruit
        // impaled on this sword, and 0 otherwise.
        float minSpeedNeedToSlice = 0;
        if (fruit != null)
        {
            if (fruit.m_Type == ObjectType.Bomb)
            {
                minSpeedNeedToSlice = m_Sword.minBombSliceSpeed;
            }
            else
            {
                if (fruit.m_FruitState == FruitState.Impaled)
                {
                    if (fruit.m_ImpaledSword == m_Sword)
                    {
                        minSpeedNeedToSlice = m_Sword.minSkewerSliceSpeed;
                    }
                }
            }
            
        }

        // An object below the blade (dot < 0) needs downward edge speed of at least
        // minEdgeSliceSpeed, and one above needs upward speed of at least minTopSliceSpeed. For
        // example, with defaults, a downward speed of 2 cuts a fruit below, while an upward speed
        // of 2 fails the top test and falls to the side test.
        float topSliceDotCorrectedSpeed = Vector3.Dot(m_Sword.m_CurVelocity, transform.up);
        Vector3 hiltPosition = m_LastPos + m_LastForward * m_Sword.m_Length;

        float sliceAngelDot = Vector3.Dot((rig.position - hiltPosition).normalized, transform.up);
        if (sliceAngelDot < 0 && -topSliceDotCorrectedSpeed >= m_Sword.minEdgeSliceSpeed && -topSliceDotCorrectedSpeed >= minSpeedNeedToSlice)
        {
            return true;
        }
        else if (sliceAngelDot > 0 && topSliceDotCorrectedSpeed >= m_Sword.minTopSliceSpeed && topSliceDotCorrectedSpeed >= minSpeedNeedToSlice)
        {
            return true;
        }

        // If both up tests fail, sideways speed in either direction must reach minSideSliceSpeed;
        // every test also requires the extra minimum.
        float sideSliceSpeed = Vector3.Dot(m_Sword.m_CurVelocity, transform.right);
        return Mathf.Abs(sideSliceSpeed) >= m_Sword.minSideSliceSpeed && Mathf.Abs(sideSliceSpeed) >= minSpeedNeedToSlice;
    }

    /// <summary>
    /// Stops both hands' physical colliders from pushing the fruit, marks it Sliced, and retags it
    /// so later contacts no longer match WholeFruit. The cut is queued at the bounds point closest
    /// to the plane centroid. An object without ISliceable gets only the state and tag changes.
    /// </summary>
    private void HandleFruitSlice(Collider other, csObjectsInMenu inmenufruit = null, csObjectsInGame ingamefruit = null)
    {
        if (Singleton<csGameManager>.Instance.m_SwordManager.m_LeftHandSword != null)
        {
            Physics.IgnoreCollision(other, Singleton<csGameManager>.Instance.m_SwordManager.m_LeftHandSword.m_PhysicalCollider, true);
        }
        if (Singleton<csGameManager>.Instance.m_SwordManager.m_RightHandSword != null)
        {
            Physics.IgnoreCollision(other, Singleton<csGameManager>.Instance.m_SwordManager.m_RightHandSword.m_PhysicalCollider, true);
        }

        if (inmenufruit != null)
        {
            inmenufruit.m_FruitState = FruitState.Sliced;
        }

        if (ingamefruit != null)
        {
            ingamefruit.m_FruitState = FruitState.Sliced;
        }

        other.tag = "PartsFruit";
        var s = other.GetComponent(typeof(ISliceable)) as ISliceable;
        if (s != null)
        {
            var closest = other.ClosestPointOnBounds(m_Sword.positionInWorldSpace);
            m_Sword.pendingSlices.Enqueue(new PendingSlice(closest, s));
        }
    }

    private void HandleBombSlice(Collider other)
    {
        // The bomb is handled at once; HandleSlice does not use the slice point for bombs, so zero
        // is passed.
        Physics.IgnoreCollision(other, m_Sword.m_PhysicalCollider, true);
        m_Sword.HandleSlice(other.gameObject,Vector3.zero);
    }

    /// <summary>
    /// Pins the fruit to the blade's parent at local z 0.7 as a weightless trigger. Going from
    /// newest to oldest, an earlier fruit within 0.14 of the next is pushed back 0.15, so two fruit
    /// at 0.7 end at 0.7 and 0.55. The oldest fruit is released once it falls below 0.2.
    /// </summary>
    private void HandleFruitImpale(Collider other, csObjectsInGame ingamefruit)
    {
        if (Singleton<csGameManager>.Instance.m_SwordManager.m_LeftHandSword != null)
        {
            Physics.IgnoreCollision(other, Singleton<csGameManager>.Instance.m_SwordManager.m_LeftHandSword.m_PhysicalCollider, true);
        }
        if (Singleton<csGameManager>.Instance.m_SwordManager.m_RightHandSword != null)
        {
            Physics.IgnoreCollision(other, Singleton<csGameManager>.Instance.m_SwordManager.m_RightHandSword.m_PhysicalCollider, true);
        }
        ingamefruit.m_FruitState = FruitState.Impaled;
        ingamefruit.m_ImpaledSword = m_Sword;
        other.transform.SetParent(m_Sword.m_SwordColliderPointT.parent);
        other.transform.localPosition = new Vector3(other.transform.localPosition.x, other.transform.localPosition.y, 0.7f);
        other.isTrigger = true;
        ingamefruit.m_RigidBody.useGravity = false;
        ingamefruit.m_RigidBody.velocity = Vector3.zero;
        ingamefruit.m_RigidBody.angularVelocity = Vector3.zero;
        m_Sword.m_ImpaledFruits.Add(ingamefruit);
        for (int i = m_Sword.m_ImpaledFruits.Count - 1; i > 0; i--)
        {
            if (m_Sword.m_ImpaledFruits[i].transform.localPosition.z - m_Sword.m_ImpaledFruits[i-1].transform.localPosition.z <=0.14f)
            {
                m_Sword.m_ImpaledFruits[i - 1].transform.localPosition -= Vector3.forward * 0.15f;
            }
        }
        m_Sword.m_ImpaleFruitAudio.Play();
        //检测所有刺中的水果，判定与剑尖距离
        if (m_Sword.m_ImpaledFruits[0].transform.localPosition.z < 0.2f)
        {
            StartCoroutine(m_Sword.SetFruitNonimpaled(m_Sword.m_ImpaledFruits[0]));
        }
    }   

    private void HandleFruitFlick(csObjectsInGame ingamefruit)
    {
        // A tenth of the sword velocity is applied as an impulse, then the impact sound plays.
        ingamefruit.m_RigidBody.AddForce(m_Sword.m_CurVelocity * 0.1f, ForceMode.Impulse);
        m_Sword.HanleFick(ingamefruit.gameObject);
    }
}
