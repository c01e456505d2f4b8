// Stand-ins for the devices: the hand controllers read through OVRInput (with OVRGrabbable), and
// the headset's SDK HVRCORE (its controller, eye cameras and clip planes). The host sets their
// values from typed commands.
using System.Collections.Generic;
using UnityEngine;

public static class OVRInput
{
    public enum Controller { None = 0, LTouch = 1, RTouch = 2 }
    public enum Axis1D { PrimaryHandTrigger }

    static readonly Dictionary<Controller, Vector3> positions = new Dictionary<Controller, Vector3>();
    static readonly Dictionary<Controller, Quaternion> rotations = new Dictionary<Controller, Quaternion>();
    static readonly Dictionary<Controller, float> handTriggers = new Dictionary<Controller, float>();
    static readonly Dictionary<Controller, float> vibrations = new Dictionary<Controller, float>();

    public static void SetLocalControllerPosition(Controller c, Vector3 p) => positions[c] = p;
    public static void SetLocalControllerRotation(Controller c, Quaternion r) => rotations[c] = r;
    public static void SetHandTrigger(Controller c, float value) => handTriggers[c] = value;

    public static Vector3 GetLocalControllerPosition(Controller c) => positions.TryGetValue(c, out var p) ? p : Vector3.zero;
    public static Quaternion GetLocalControllerRotation(Controller c) => rotations.TryGetValue(c, out var r) ? r : Quaternion.identity;
    public static float Get(Axis1D axis, Controller c) => handTriggers.TryGetValue(c, out var v) ? v : 0f;
    /// <summary>
    /// Stores only the amplitude and ignores the frequency, whereas the real OVRInput drives the
    /// controller's haptics.
    /// </summary>
    public static void SetControllerVibration(float frequency, float amplitude, Controller c) => vibrations[c] = amplitude;
}

/// <summary>
/// Empty in this stub, unlike the real OVRGrabbable, which tracks whether it is grabbed and by
/// what.
/// </summary>
public class OVRGrabbable : MonoBehaviour { }


namespace HVRCORE
{
    public enum ButtonType { Button1, Button2, TouchpadClick }

    public interface IController
    {
        bool IsButtonDown(ButtonType button);
        bool IsTouchpadSwipeLeft();
        bool IsTouchpadSwipeRight();
        bool IsTouchpadSwipeUp();
        bool IsTouchpadSwipeDown();
    }

    /// <summary>The headset's controller: a button pressed or a swipe made counts for the frame the host gives it.</summary>
    public class HvrController : IController
    {
        readonly HashSet<string> pressed = new HashSet<string>();
        int frame = -1;

        /// <summary>Counts in the next frame.</summary>
        public void Press(string what)
        {
            if (frame != Time.frameCount + 1) { frame = Time.frameCount + 1; pressed.Clear(); }
            pressed.Add(what);
        }
        bool Has(string what) => frame == Time.frameCount && pressed.Contains(what);

        public bool IsButtonDown(ButtonType button) => Has(button.ToString());
        public bool IsTouchpadSwipeLeft() => Has("SwipeLeft");
        public bool IsTouchpadSwipeRight() => Has("SwipeRight");
        public bool IsTouchpadSwipeUp() => Has("SwipeUp");
        public bool IsTouchpadSwipeDown() => Has("SwipeDown");
    }

    public class HvrInput
    {
        public readonly HvrController[] controllers = { new HvrController(), new HvrController() };
        public int[] GetValidIndices() => new[] { 0, 1 };
        public IController GetControllerByIndex(int index) => controllers[index];
    }

    public static class HvrApi
    {
        static readonly HvrInput input = new HvrInput();
        public static HvrInput GetControllerHandle() => input;
    }

    public static class HVRLayoutCore
    {
        public static Transform m_LeftCamObj;
        public static Transform m_RightCamObj;
    }

    public static class HVRPluginCore
    {
        /// <summary>Sets both eye cameras' clip planes.</summary>
        public static void HVR_SetClipPlaneParams(float near, float far)
        {
            foreach (var eye in new[] { HVRLayoutCore.m_LeftCamObj, HVRLayoutCore.m_RightCamObj })
            {
                var cam = eye != null ? eye.GetComponent<Camera>() : null;
                if (cam == null) continue;
                cam.nearClipPlane = near;
                cam.farClipPlane = far;
            }
        }
    }
}
