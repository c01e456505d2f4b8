/*
 * On Awake, takes the left-eye and right-eye camera objects from HVRLayoutCore, applies the
 * configured clear flags and background colour, and passes the near and far clip planes to
 * HVRPluginCore. Those camera transforms must already exist when this Awake runs.
 */
using UnityEngine;
using HVRCORE;

public class csCameraManager : MonoBehaviour {
	public static csCameraManager instance;

	//Your camera
	public Camera RightCamera;
	public Camera LeftCamera;

	public CameraClearFlags cameraFlags;
	public Color cameraColor;

	//Near Clip Plane
	public float Near;
	//Far Clip Plane
	public float Far;

	// Use this for initialization
	void Awake () {
		// Only the first instance is kept in the static field, but every instance still configures
		// both cameras.
		if(instance == null){
			instance = this;
		}

		Transform rightCamObj = HVRCORE.HVRLayoutCore.m_RightCamObj;
		Transform leftCamObj = HVRCORE.HVRLayoutCore.m_LeftCamObj;

		RightCamera = rightCamObj.GetComponent<Camera>();
		RightCamera.clearFlags = cameraFlags;
		RightCamera.backgroundColor = cameraColor;
			
		LeftCamera = leftCamObj.GetComponent<Camera>();
		LeftCamera.clearFlags = cameraFlags;
		LeftCamera.backgroundColor = cameraColor;

		HVRPluginCore.HVR_SetClipPlaneParams(Near, Far);



	}

	void Start () {

	}	

	void Update () {
	
	}
}
