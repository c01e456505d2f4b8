/*
 * Hides Neo at start, then on each physics step copies Goblin's rotation onto this transform,
 * because Start replaces RightTrans with Goblin.
 */
using UnityEngine;

public class FollowRightHand : MonoBehaviour 
{
    public Transform RightTrans;
    public Transform Goblin;
    public Transform Neo;
	// Use this for initialization
	void Start () 
    {
        Neo.gameObject.SetActive(false);
        RightTrans = Goblin;
	}
	
    void FixedUpdate()
    {
        transform.rotation = RightTrans.rotation;
    }
}
