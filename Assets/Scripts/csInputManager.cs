/*
 * Wraps one controller from the HVR API for the game. Awake takes the controller handle once and
 * stores it in mController, and each query method then asks that controller about a button press
 * or touchpad swipe. The first instance created is kept in the static instance field, which
 * csGameManager reads every frame to check the back button.
 */
using UnityEngine;
using HVRCORE;

public class csInputManager : MonoBehaviour {
    /// <summary>
    /// Set only by the first Awake. A later instance leaves it unchanged but still picks its own
    /// controller.
    /// </summary>
    public static csInputManager instance = null;

    private static bool m_SwipeLeft = false;
    private static bool m_SwipeRight = false;
    private static bool m_SwipeDown = false;
    private static bool m_SwipeUp = false;

    public static bool isGoblin = false;

    private IController mController;

    public bool singletap = false;
    public bool shortback = false;

    public Vector2 m_TouchpadPos;
    
    private Vector2 startpos;
    private Vector2 endpos;
    private Vector2 deltapos;

    private int touchstate = -1;
    
    void Awake()
    {
        if (instance == null)
            instance = this;

        isGoblin = true;

        // Uses the second valid controller index, so at least two indices must be reported.
        var input = HvrApi.GetControllerHandle();
        var indices = input.GetValidIndices();

        mController = input.GetControllerByIndex(indices[1]);

    }

    public bool GetTouchpadPressedDown()
    {
        // The touchpad and Button2 each count only on the frame they go down.
        return mController.IsButtonDown(ButtonType.TouchpadClick) || mController.IsButtonDown(ButtonType.Button2);
    }

    public bool GetBackPressedDown()
    {
        // csGameManager.Update treats Button1 as back, toggling pause and resume once 3 seconds
        // have passed since StartGame.
        return mController.IsButtonDown(ButtonType.Button1);
    }

    public bool GetSwipeLeft()
    {
        return mController.IsTouchpadSwipeLeft();
    }

    public bool GetSwipeRight()
    {
        return mController.IsTouchpadSwipeRight();
    }

    public bool GetSwipeDown()
    {
        return mController.IsTouchpadSwipeDown();
    }

    public bool GetSwipeUp()
    {
        return mController.IsTouchpadSwipeUp();
    }

    public static bool isConnected()
    {
        return true;
    }

    void Update ()
    {
    }
}
