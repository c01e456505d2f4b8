/*
 * Spins its object each frame at a per-second Euler rate. It turns through the Rigidbody when a
 * non-kinematic one was found on enable, and through the Transform otherwise.
 */
using UnityEngine;

public class RotateObject : MonoBehaviour
{
    public Vector3 rotation;
    public Space space;

    private Rigidbody thisRB;
    private Transform thisTransform;

    void OnEnable()
    {
        if (GetComponentInChildren<Rigidbody>() != null)
        {
            thisRB = GetComponent<Rigidbody>();
        }
        thisTransform = transform;
    }

    void Update()
    {
        if (thisRB)
        {
            if (!thisRB.isKinematic)
            {
                // The rate is scaled by frame time: (0, 90, 0) at 60 fps gives 1.5 degrees about Y
                // per frame.
                Vector3 rotationAmount = rotation * Time.deltaTime;
                Quaternion deltaRotation = Quaternion.Euler(rotationAmount);
                thisRB.MoveRotation(thisRB.rotation * deltaRotation);
            }
            else
            {
                thisTransform.Rotate(rotation * Time.deltaTime, space);
            }
        }
        else
        {
            thisTransform.Rotate(rotation * Time.deltaTime, space);
        }
    }
}
