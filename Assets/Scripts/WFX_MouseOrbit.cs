/*
 * Orbits this object around a target while either mouse button is held, turning mouse movement
 * into yaw and pitch and placing the object a fixed distance back from the target along its view
 * direction. Start seeds the angles from the current rotation. LateUpdate updates the angles and
 * hides and locks the cursor while dragging, and restores the cursor otherwise.
 */
using System;
using UnityEngine;

[Serializable]
public partial class WFX_MouseOrbit : MonoBehaviour
{
    public WFX_MouseOrbit()
    {
        distance = 10f;
        xSpeed = 250f;
        ySpeed = 120f;
        yMinLimit = -20;
        yMaxLimit = 80;
    }

    public virtual void Start()
    {
        Vector3 angles = this.transform.eulerAngles;
        x = angles.y;
        y = angles.x;
        // Freezing rigidbody rotation stops physics from fighting the rotation set in LateUpdate.
        if (this.GetComponent<Rigidbody>())
            this.GetComponent<Rigidbody>().freezeRotation = true;
    }

    public virtual void LateUpdate()
    {
        if (target)
        {
            if (Input.GetMouseButton(0) || Input.GetMouseButton(1))
            {
                Vector3 mousePos = Input.mousePosition;
                int dpiScale = 1;
                if (!(Screen.dpi >= 1))
                    dpiScale = 1;
                // dpiScale is 1 below 200 dpi and otherwise the whole number of 200s, so 450 dpi
                // gives 2.
                if (!(Screen.dpi >= 200))
                    dpiScale = 1;
                else
                    dpiScale = (int)(Screen.dpi / 200f);
                // Drags inside a 380 by 250 scaled-pixel area at the top-left corner are ignored.
                // mousePosition counts y from the bottom, hence the subtraction. This return also
                // skips the cursor restore.
                if (!(mousePos.x >= 380 * dpiScale) && !((Screen.height - mousePos.y) >= 250 * dpiScale))
                    return;
                Cursor.visible = false;
                Cursor.lockState = CursorLockMode.Locked;
                // With xSpeed 250, one unit of Mouse X turns the yaw by 5 degrees.
                x += Input.GetAxis("Mouse X") * xSpeed * 0.02f;
                y -= Input.GetAxis("Mouse Y") * ySpeed * 0.02f;
                y = ClampAngle(y, yMinLimit, yMaxLimit);
                Quaternion rotation = Quaternion.Euler(y, x, 0);
                Vector3 position = rotation * new Vector3(0, 0, -distance) + target.position;
                this.transform.rotation = rotation;
                this.transform.position = position;
                return;
            }
        }

        Cursor.visible = true;
        Cursor.lockState = CursorLockMode.None;
    }

    public static float ClampAngle(float angle, float min, float max)
    {
        // A single wrap by 360 then a clamp, so -370 becomes -10 and stays within the default -20
        // to 80 range.
        if (!(angle >= -360))
            angle += 360;
        if (!(angle <= 360))
            angle -= 360;
        return Mathf.Clamp(angle, min, max);
    }

    public virtual void Main()
    {
    }
}
