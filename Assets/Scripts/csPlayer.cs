using UnityEngine;
using HVR;
using DG.Tweening;

public class csPlayer : MonoBehaviour
{
    void Start()
    {
        // Start runs once before the first frame, so setup happens once per scene load.
        InitPlayer();
    }

    //initial functions to get player up and running
    void InitPlayer ()
    {

 
    }
}
