// Stand-in for the Unity engine's physics (UnityEngine): rigidbodies under gravity, box and
// sphere colliders as world-aligned boxes, and Enter/Stay/Exit trigger and collision messages for
// the pairs that overlap after each step. Bodies pass through each other: there is no response.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Unity's ForceMode also has Acceleration, which this stub leaves out.
    /// </summary>
    public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2 }

    public class Rigidbody : Component
    {
        public bool useGravity = true;
        public bool isKinematic;
        public bool freezeRotation;
        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }
        [NonSerialized] internal Vector3? targetPosition;
        [NonSerialized] internal Quaternion? targetRotation;

        public Vector3 position { get => transform.position; set => transform.position = value; }
        public Quaternion rotation { get => transform.rotation; set => transform.rotation = value; }

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            if (isKinematic) return;
            // The mass is 1: an impulse changes the velocity by the force itself.
            velocity += mode == ForceMode.Force ? force * Time.deltaTime : force;
        }

        public void AddRelativeTorque(Vector3 torque, ForceMode mode = ForceMode.Force)
        {
            if (isKinematic || freezeRotation) return;
            var t = transform.rotation * torque;
            angularVelocity += mode == ForceMode.VelocityChange || mode == ForceMode.Impulse ? t : t * Time.deltaTime;
        }

        /// <summary>A kinematic body reaches the position in the next physics step.</summary>
        public void MovePosition(Vector3 p) => targetPosition = p;
        public void MoveRotation(Quaternion r) => targetRotation = r;

        internal void Step(float dt)
        {
            if (isKinematic || targetPosition.HasValue || targetRotation.HasValue)
            {
                var before = transform.position;
                if (targetPosition.HasValue) transform.position = targetPosition.Value;
                if (targetRotation.HasValue) transform.rotation = targetRotation.Value;
                if (isKinematic && dt > 0) velocity = (transform.position - before) / dt;
                targetPosition = null;
                targetRotation = null;
                if (isKinematic) return;
            }
            if (useGravity) velocity += Physics.gravity * dt;
            transform.position += velocity * dt;
            if (!freezeRotation && angularVelocity.sqrMagnitude > 0)
                transform.rotation = Quaternion.FromRotationVector(angularVelocity * dt) * transform.rotation;
        }
    }

    public abstract class Collider : Behaviour
    {
        public bool isTrigger;
        public Vector3 center;

        /// <summary>The rigidbody on this object or the nearest parent.</summary>
        public Rigidbody attachedRigidbody
        {
            get
            {
                for (var t = transform; t != null; t = t.parent)
                {
                    var rb = t.gameObject.GetComponent<Rigidbody>();
                    if (rb != null) return rb;
                }
                return null;
            }
        }

        protected abstract Vector3 LocalSize { get; }

        public Bounds bounds
        {
            get
            {
                var s = transform.lossyScale;
                var size = Vector3.Scale(new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)), LocalSize);
                return new Bounds(transform.TransformPoint(center), size);
            }
        }

        public Vector3 ClosestPointOnBounds(Vector3 position) => bounds.ClosestPoint(position);
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
        protected override Vector3 LocalSize => size;
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
        protected override Vector3 LocalSize => Vector3.one * (radius * 2f);
    }

    public class Collision
    {
        public Collider collider { get; internal set; }
        public GameObject gameObject => collider.gameObject;
        public Rigidbody rigidbody => collider.attachedRigidbody;
        public Vector3 relativeVelocity { get; internal set; }
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        static readonly HashSet<(Collider, Collider)> ignored = new HashSet<(Collider, Collider)>();
        static readonly Dictionary<(Collider, Collider), bool> contacts = new Dictionary<(Collider, Collider), bool>();

        public static void IgnoreCollision(Collider a, Collider b, bool ignore = true)
        {
            if (a is null || b is null) return;
            if (ignore) { ignored.Add((a, b)); ignored.Add((b, a)); }
            else { ignored.Remove((a, b)); ignored.Remove((b, a)); }
        }

        /// <summary>Moves the bodies, then sends Enter, Stay and Exit for every pair that overlaps or stopped overlapping.</summary>
        internal static void Step(float dt)
        {
            var live = Engine.AllObjects.Where(o => o.activeInHierarchy).ToList();
            foreach (var rb in live.SelectMany(o => o.GetComponents<Rigidbody>()).ToList()) rb.Step(dt);

            var colliders = live.SelectMany(o => o.GetComponents<Collider>()).Where(c => c.enabled).ToList();
            var bodies = colliders.ToDictionary(c => c, c => c.attachedRigidbody);
            var boxes = colliders.ToDictionary(c => c, c => c.bounds);
            var now = new Dictionary<(Collider, Collider), bool>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    Rigidbody ra = bodies[a], rb = bodies[b];
                    if (ra == null && rb == null || ReferenceEquals(ra, rb) || ignored.Contains((a, b))) continue;
                    // Any pair with at least one body counts here, so two kinematic bodies also
                    // get collision messages; Unity sends collision messages only when at least
                    // one of the two bodies is non-kinematic.
                    if (boxes[a].Intersects(boxes[b])) now[(a, b)] = a.isTrigger || b.isTrigger;
                }

            foreach (var pair in now)
                Send(pair.Key, pair.Value, contacts.ContainsKey(pair.Key) ? "Stay" : "Enter");
            foreach (var pair in contacts.ToList())
            {
                if (now.ContainsKey(pair.Key)) continue;
                var (a, b) = pair.Key;
                if (!a.destroyed && !b.destroyed) Send(pair.Key, pair.Value, "Exit");
            }
            contacts.Clear();
            foreach (var pair in now) contacts[pair.Key] = pair.Value;
        }

        static void Send((Collider a, Collider b) pair, bool trigger, string phase)
        {
            var (a, b) = pair;
            if (!a.gameObject.activeInHierarchy || !b.gameObject.activeInHierarchy) return;
            if (trigger)
            {
                Engine.SendToObject(a.gameObject, "OnTrigger" + phase, b);
                Engine.SendToObject(b.gameObject, "OnTrigger" + phase, a);
                return;
            }
            var va = a.attachedRigidbody?.velocity ?? Vector3.zero;
            var vb = b.attachedRigidbody?.velocity ?? Vector3.zero;
            Engine.SendToObject(a.gameObject, "OnCollision" + phase, new Collision { collider = b, relativeVelocity = vb - va });
            Engine.SendToObject(b.gameObject, "OnCollision" + phase, new Collision { collider = a, relativeVelocity = va - vb });
        }
    }
}
