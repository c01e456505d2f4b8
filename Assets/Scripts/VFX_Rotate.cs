using UnityEngine;

public class VFX_Rotate : MonoBehaviour
{
    public float rotationSpeed;

    	// Update is called once per frame
	void Update ()
	{
		// Unscaled time keeps it spinning while paused, at rotationSpeed degrees per second around
		// local up.
		transform.Rotate(Vector3.up * Time.unscaledDeltaTime * rotationSpeed);
	}
}
