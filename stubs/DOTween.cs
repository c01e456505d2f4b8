// Small working replacement of the DOTween tween library (DG.Tweening): the shortcuts the game
// calls. Tweens advance every frame on unscaled time from the value at their start to the end
// value, then call OnComplete.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>
    /// Only three eases exist here, where DOTween's Ease has many more; the default set below,
    /// OutQuad, matches DOTween's default.
    /// </summary>
    public enum Ease { OutQuad, InBack, OutBack }

    public class Tween
    {
        static readonly List<Tween> running = new List<Tween>();
        readonly float duration;
        readonly Func<Func<float, float>> begin;
        readonly UnityEngine.Object target;
        Func<float, float> ease = Eased(Ease.OutQuad);
        Func<float, float> apply;
        float elapsed;
        internal TweenCallback onComplete;

        internal Tween(UnityEngine.Object target, float duration, Func<Func<float, float>> begin)
        {
            this.target = target;
            this.duration = duration;
            this.begin = begin;
            if (running.Count == 0 && !Engine.frameHooks.Contains(UpdateAll)) Engine.frameHooks.Add(UpdateAll);
            running.Add(this);
        }

        public void Kill() => running.Remove(this);

        internal void SetEaseFunction(Ease e) => ease = Eased(e);

        static Func<float, float> Eased(Ease e)
        {
            const float s = 1.70158f;
            switch (e)
            {
                case Ease.InBack: return p => p * p * ((s + 1) * p - s);
                case Ease.OutBack: return p => { p -= 1; return p * p * ((s + 1) * p + s) + 1; };
                default: return p => -p * (p - 2);
            }
        }

        static void UpdateAll()
        {
            foreach (var t in running.ToList())
            {
                if (!running.Contains(t)) continue;
                if (!t.target) { running.Remove(t); continue; }
                t.apply ??= t.begin();
                // Every tween runs on unscaled time here, whereas a DOTween tween follows
                // Time.timeScale unless SetUpdate(true) makes it independent.
                t.elapsed += Time.unscaledDeltaTime;
                float p = t.duration <= 0 ? 1f : Math.Min(1f, t.elapsed / t.duration);
                t.apply(p >= 1f ? 1f : t.ease(p));
                if (p < 1f) continue;
                running.Remove(t);
                if (t.onComplete != null) Engine.Guard(() => t.onComplete());
            }
        }
    }

    public class Tweener : Tween
    {
        internal Tweener(UnityEngine.Object target, float duration, Func<Func<float, float>> begin) : base(target, duration, begin) { }
    }

    public static class TweenSettingsExtensions
    {
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.SetEaseFunction(ease); return t; }
    }

    public static class ShortcutExtensions
    {
        static float Lerp(float a, float b, float p) => a + (b - a) * p;

        static Tweener Make(UnityEngine.Object target, float duration, Func<float> get, Action<float> set, float end) =>
            new Tweener(target, duration, () => { float from = get(); return p => { set(Lerp(from, end, p)); return p; }; });

        public static Tweener DOScale(this Transform t, float end, float duration) => t.DOScale(Vector3.one * end, duration);
        public static Tweener DOScale(this Transform t, Vector3 end, float duration) =>
            new Tweener(t, duration, () => { var from = t.localScale; return p => { t.localScale = Vector3.LerpUnclamped(from, end, p); return p; }; });

        public static Tweener DOSizeDelta(this RectTransform t, Vector2 end, float duration) =>
            new Tweener(t, duration, () => { var from = t.sizeDelta; return p => { t.sizeDelta = from + (end - from) * p; return p; }; });

        public static Tweener DOFade(this SpriteRenderer r, float end, float duration) =>
            Make(r, duration, () => r.color.a, a => r.color = new Color(r.color.r, r.color.g, r.color.b, a), end);
        public static Tweener DOFade(this Graphic g, float end, float duration) =>
            Make(g, duration, () => g.color.a, a => g.color = new Color(g.color.r, g.color.g, g.color.b, a), end);
        public static Tweener DOFade(this AudioSource s, float end, float duration) =>
            Make(s, duration, () => s.volume, v => s.volume = v, end);
        public static Tweener DOFade(this CanvasGroup g, float end, float duration) =>
            Make(g, duration, () => g.alpha, a => g.alpha = a, end);
        public static Tweener DOFloat(this Material m, float end, string property, float duration) =>
            Make(m, duration, () => m.GetFloat(property), v => m.SetFloat(property, v), end);
    }
}
