/*
 * Menu fruit that, when first sliced, marks the menu as selected and pushes the pieces apart. It
 * also keeps the pieces out of collision with the held swords and remembers them so Reset can
 * destroy them. The Sliced handler is bound while the object is enabled, using the Sliceable
 * fetched in InitRef during Awake.
 */
using System;
using System.Collections.Generic;
using NobleMuffins.TurboSlicer;
using UnityEngine;

public class csFruitsInMenu : csObjectsInMenu
{
    private Sliceable sliceable;
    private List<GameObject> parts = new List<GameObject>();
    public float burstForce = 0.3f;

    protected override void InitRef()
    {
        base.InitRef();
        sliceable = GetComponent<Sliceable>();
    }

    void OnEnable()
    {
        sliceable.Sliced += Sliceable_Sliced;
    }

    void OnDisable()
    {
        sliceable.Sliced -= Sliceable_Sliced;
    }

    void Sliceable_Sliced(object sender, SliceEventArgs e)
    {
        if (Singleton<csGameManager>.Instance.m_UIManager.isSelected)
        {
            return;
        }
        Singleton<csGameManager>.Instance.m_UIManager.isSelected = true;
        // Each piece is pushed away from the mean of all piece centers. For example, two halves
        // centered at x = -0.1 and x = 0.1 average to 0, so they get unit directions -x and +x,
        // which burstForce scales into a 0.3 velocity change.
        Vector3[] positions = new Vector3[e.Parts.Length];
        for (int i = 0; i < e.Parts.Length; i++)
        {
            positions[i] = e.Parts[i].GetComponent<Collider>().bounds.center;
        }

        Vector3 origin = Vector3.zero;
        foreach (var cPosition in positions)
        {
            origin += cPosition;
        }

        origin /= positions.Length;
        for (int i = 0; i < e.Parts.Length; i++)
        {
            GameObject cPart = e.Parts[i];
            Rigidbody rb = cPart.GetComponent<Rigidbody>();

            if (rb != null)
            {
                Vector3 dir = positions[i] - origin;

                // A piece centered exactly on the average gets a zero direction here and so gets
                // no push.
                dir.Normalize();

                dir *= burstForce;

                rb.AddForce(dir, ForceMode.VelocityChange);
            }

            parts.Add(e.Parts[i]);

            // Without this, the fragments would bump against whichever sword is held in each hand.
            if (Singleton<csGameManager>.Instance.m_SwordManager.m_LeftHandSword != null)
            {
                Physics.IgnoreCollision(cPart.GetComponent<Collider>(), Singleton<csGameManager>.Instance.m_SwordManager.m_LeftHandSword.m_PhysicalCollider);
            }

            if (Singleton<csGameManager>.Instance.m_SwordManager.m_RightHandSword != null)
            {
                Physics.IgnoreCollision(cPart.GetComponent<Collider>(), Singleton<csGameManager>.Instance.m_SwordManager.m_RightHandSword.m_PhysicalCollider);
            }
        }
    }

    public override void Reset()
    {
        gameObject.tag = "WholeFruit";
        for (int i = 0; i < parts.Count; i++)
        {
            Destroy(parts[i]);
        }
        parts.Clear();
        base.Reset();
    }
}
