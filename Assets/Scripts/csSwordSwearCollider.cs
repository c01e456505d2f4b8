/*
 * Empty behaviour whose Start and Update do nothing.
 */
using UnityEngine;
using NobleMuffins.TurboSlicer;

public class csSwordSwearCollider : MonoBehaviour {

	void Start () {
	
	}
	
	void Update () {
	
	}
}
