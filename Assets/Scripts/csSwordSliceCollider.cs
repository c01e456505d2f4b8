using UnityEngine;
using System.Collections.Generic;
using NobleMuffins.TurboSlicer;

/// <summary>
/// Turns blade contacts into queued slices of fruit, and hands bombs to m_Sword at once.
/// </summary>
public class csSwordSliceCollider : MonoBehaviour {

	/// <summary>
	/// Filled by OnTriggerEnter and emptied in the next LateUpdate.
	/// </summary>
	private readonly Queue<PendingSlice> pendingSlices = new Queue<PendingSlice> ();

	// Set in the inspector to refer to the PlaneDefiners described
	// on this page - http://docs.unity3d.com/Documentation/Manual/ClipPlanes.html
	public csSword m_Sword;
	public Transform planeDefiner1;
	public Transform planeDefiner2;
	public Transform planeDefiner3;
	
	// So we can see the plane
	public MeshRenderer editorVisualization;
	
	void Start() {
		if (editorVisualization != null) {
			editorVisualization.enabled = false;
		}
	}
	
	void OnTriggerEnter(Collider other) {
		
		//If Target is WholeFruit || PartyFruit
		if(other.CompareTag("WholeFruit") || other.CompareTag("PartyFruit")){
			//Check Impale State
			csObjectsInGame objectInGame = Singleton<csObjectPool>.Instance.GetObjectByGO(other.gameObject);
			if(objectInGame != null){
				// A fruit impaled on this same sword stays whole while the sword's speed is under
				// 5; any other contact marks it sliced.
				if(objectInGame.m_FruitState == FruitState.Impaled 
				   && objectInGame.m_ImpaledSword == m_Sword
				   && m_Sword.m_CurVelocity.magnitude < 5.0f){
					return;
				}
				else{
					objectInGame.m_FruitState = FruitState.Sliced;
				}
			}


			//Set object tag
			other.tag = "PartsFruit";
			
			//Get ISliceable target
			ISliceable target = other.GetComponent(typeof(ISliceable)) as ISliceable;
			// Only colliders with an ISliceable are queued, but the tag has already changed either
			// way.
			if(target!=null)
			{
				// Figure out precisely where the closest part of it is to the collider...
				Vector3 point = other.ClosestPointOnBounds(positionInWorldSpace);

				// ... and queue the two together, to be handled later in "LateUpdate", below.
				pendingSlices.Enqueue(new PendingSlice(point, target));
			}
		}
		//If Target is Bomb
		else if(other.CompareTag("Bomb")){
			// Bombs are not queued or sliced, and are passed on with a zero point.
			m_Sword.HandleSlice(other.gameObject,Vector3.zero);
		}
	}	

	// This section works out a couple of useful world space parameters
	// to help us define the blade plane
	private Vector3 positionInWorldSpace {
		get {
			// Blade anchor is the centroid of the three definers, e.g. (0,0,0), (3,0,0), (0,3,0)
			// gives (1,1,0).
			return (planeDefiner1.position + planeDefiner2.position + planeDefiner3.position) / 3.0f;
		}
	}

	private Vector3 normalInWorldSpace {
		get {
		
			Vector3 p1 = planeDefiner1.position;
			Vector3 p2 = planeDefiner2.position;
			Vector3 p3 = planeDefiner3.position;
			Vector3 normal;
			// Expanded cross product (p2-p1)x(p3-p1), not normalized: the points above give
			// (0,0,9), and collinear points give zero.
			normal.x = p1.y*(p2.z-p3.z)  + p2.y*(p3.z-p1.z) +  p3.y*(p1.z-p2.z);
			normal.y  = p1.z*(p2.x-p3.x)  + p2.z*(p3.x-p1.x) +  p3.z*(p1.x-p2.x);
			normal.z  = p1.x*(p2.y-p3.y)  + p2.x*(p3.y-p1.y) +  p3.x*(p1.y-p2.y);
			return normal;
		}
	}

	// We defer the calling of slicing code until the LateUpdate because Unity's rigidbodies do not become
	// disconnected immediately upon allowing them to be sliced (and bugs occur if you feed them to the slicer
	// in this state).
	void LateUpdate() {
		// Drains every contact queued since the last frame, so one swing can slice several fruits
		// here.
		while (pendingSlices.Count > 0) {
			PendingSlice pendingSlice = pendingSlices.Dequeue();
			
			// In the window of time between the collision occurring and actually getting around to slicing it, the target might have been already destroyed.
			// As such we explicitly check that the gameObject reference is non-null before proceeding.

			MonoBehaviour target = pendingSlice.target as MonoBehaviour;
			// The cast also skips any ISliceable that is not a MonoBehaviour.
			if(target!=null){
				GameObject targetGameObject = target.gameObject;
				// The normal is read now, not at contact time, so it follows the blade's current
				// pose.
				pendingSlice.target.Slice(pendingSlice.point, normalInWorldSpace);
				m_Sword.HandleSlice(targetGameObject, pendingSlice.point);
			}

		}
	}

}
