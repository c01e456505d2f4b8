// Stand-in for the Unity engine's built-in components (UnityEngine, UnityEngine.UI): sound,
// particles, lights, cameras, renderers, materials, text and images keep plain state; the
// Animator runs the states and transitions that the scene gives in place of a controller asset.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>Its clip is a blank placeholder of clipLength seconds; a looping source plays until stopped.</summary>
    public class AudioSource : Behaviour
    {
        public float volume = 1f;
        public bool playOnAwake;
        public bool loop;
        public float clipLength = 1f;
        [NonSerialized] bool playing;
        [NonSerialized] float startedAt;
        public bool isPlaying => playing && (loop || Time.unscaledTime - startedAt < clipLength) && enabled && gameObject.activeInHierarchy;
        public void Play() { playing = true; startedAt = Time.unscaledTime; }
        public void Stop() => playing = false;
        /// <summary>
        /// Pause is the same as Stop here; Unity keeps the playback position so UnPause can resume.
        /// </summary>
        public void Pause() => playing = false;
    }

    public class ParticleSystem : Component
    {
        [NonSerialized] bool playing;
        [NonSerialized] float simulated;
        public bool isPlaying => playing && gameObject.activeInHierarchy;
        public float time => simulated;
        public void Play() { playing = true; simulated = 0f; }
        public void Clear() => simulated = 0f;
        /// <summary>
        /// Only adds to the time counter; Unity's Simulate also pauses the system afterwards, so
        /// isPlaying turns false there but stays unchanged here.
        /// </summary>
        public void Simulate(float t, bool withChildren, bool restart)
        {
            if (restart) simulated = 0f;
            simulated += t;
        }
    }

    public class Light : Behaviour
    {
        public float intensity = 1f;
    }

    public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }

    public class Camera : Behaviour
    {
        public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
        public Color backgroundColor;
        public float nearClipPlane = 0.3f;
        public float farClipPlane = 1000f;
    }

    public class Sprite : Object { }

    public class Material : Object
    {
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
        public void SetFloat(string property, float value) => floats[property] = value;
        public float GetFloat(string property) => floats.TryGetValue(property, out var v) ? v : 0f;
        public void SetTextureOffset(string property, Vector2 offset) => offsets[property] = offset;

        internal Material Clone()
        {
            var m = new Material { name = name };
            foreach (var p in floats) m.floats[p.Key] = p.Value;
            foreach (var p in offsets) m.offsets[p.Key] = p.Value;
            return m;
        }
    }

    public class Renderer : Behaviour
    {
        Material materialValue;
        /// <summary>
        /// Reading material with none set gives a new empty Material, whereas Unity returns a
        /// per-renderer copy of the shared material.
        /// </summary>
        public Material material { get => materialValue ??= new Material(); set => materialValue = value; }
    }

    public class MeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Color color = Color.white;
        public Sprite sprite;
    }

    public class TextMesh : Component
    {
        public string text = "";
        public Color color = Color.white;
    }

    public class CanvasGroup : Component
    {
        public float alpha = 1f;
    }

    public struct AnimatorStateInfo
    {
        internal string stateName;
        public bool IsName(string name) => stateName == name;
    }

    /// <summary>A state of the scene's animator controller, with the behaviours it runs.</summary>
    public class AnimatorState
    {
        public string name;
        public float length = 1f;
        public Type[] behaviours = new Type[0];
        public List<AnimatorTransition> transitions = new List<AnimatorTransition>();
    }

    /// <summary>To another state when a bool parameter has a value, or, with no parameter, once the state's length has passed.</summary>
    public class AnimatorTransition
    {
        public string to;
        public string parameter;
        public bool value = true;
    }

    /// <summary>Stands in for the controller asset: states by name, the first is the default.</summary>
    public class RuntimeAnimatorController : Object
    {
        public List<AnimatorState> states = new List<AnimatorState>();
    }

    public abstract class StateMachineBehaviour : Object
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController;
        [NonSerialized] AnimatorState current;
        [NonSerialized] string requested;
        [NonSerialized] float stateTime;
        [NonSerialized] Dictionary<string, bool> bools = new Dictionary<string, bool>();
        [NonSerialized] Dictionary<AnimatorState, StateMachineBehaviour[]> behaviours = new Dictionary<AnimatorState, StateMachineBehaviour[]>();

        public void Play(string stateName) => requested = stateName;
        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out var v) && v;
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo { stateName = current?.name };

        StateMachineBehaviour[] Behaviours(AnimatorState s)
        {
            if (!behaviours.TryGetValue(s, out var list))
                behaviours[s] = list = s.behaviours.Select(t => (StateMachineBehaviour)Activator.CreateInstance(t)).ToArray();
            return list;
        }

        void Enter(AnimatorState next)
        {
            var info = GetCurrentAnimatorStateInfo(0);
            if (current != null) foreach (var b in Behaviours(current)) b.OnStateExit(this, info, 0);
            current = next;
            stateTime = 0f;
            info = GetCurrentAnimatorStateInfo(0);
            if (next != null) foreach (var b in Behaviours(next)) b.OnStateEnter(this, info, 0);
        }

        /// <summary>One animator update: a requested state, the state's behaviours, then at most one transition.</summary>
        internal void Tick()
        {
            var states = runtimeAnimatorController?.states;
            if (states == null || states.Count == 0) { current = null; return; }
            if (requested != null)
            {
                var target = states.FirstOrDefault(s => s.name == requested);
                requested = null;
                if (target != null) Enter(target);
            }
            if (current == null) Enter(states[0]);
            stateTime += Time.deltaTime;
            foreach (var b in Behaviours(current)) b.OnStateUpdate(this, GetCurrentAnimatorStateInfo(0), 0);
            foreach (var t in current.transitions)
            {
                bool go = t.parameter == null ? stateTime >= current.length : GetBool(t.parameter) == t.value;
                if (!go) continue;
                // The switch to the next state is instant, with no blend, whereas Unity's
                // transitions crossfade over their duration.
                Enter(states.First(s => s.name == t.to));
                break;
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Text : Graphic
    {
        public string text = "";
    }
}
