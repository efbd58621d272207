// Replacement for the DOTween tween library: real tweens of the values the scripts name, advanced
// each frame by a hidden component, in scaled time unless SetUpdate(true).
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    /// <summary>
    /// This is only part of the real library's easings: the real one also has Quart, Quint, Expo,
    /// Elastic, Bounce, InBack and InOutBack, and none of these exist here.
    /// </summary>
    public enum Ease { Unset, Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, InCubic, OutCubic, InOutCubic, InCirc, OutCirc, InOutCirc, OutBack }
    public enum LoopType { Restart, Yoyo, Incremental }

    public class Tween
    {
        internal object target;
        internal Object owner;
        internal float duration, delay, elapsed;
        internal int loops = 1;
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad;
        internal bool independent, active = true;
        internal TweenCallback onComplete;
        internal Func<float[]> get;
        internal Action<float[]> set;
        float[] start, end;

        internal Tween(float[] end, float duration) { this.end = end; this.duration = duration; }

        float Eased(float t)
        {
            const float c = 1.70158f;
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InSine: return 1 - (float)Math.Cos(t * Math.PI / 2);
                case Ease.OutSine: return (float)Math.Sin(t * Math.PI / 2);
                case Ease.InOutSine: return -((float)Math.Cos(Math.PI * t) - 1) / 2;
                case Ease.InQuad: return t * t;
                case Ease.InOutQuad: return t < .5f ? 2 * t * t : 1 - (float)Math.Pow(-2 * t + 2, 2) / 2;
                case Ease.InCubic: return t * t * t;
                case Ease.OutCubic: return 1 - (float)Math.Pow(1 - t, 3);
                case Ease.InOutCubic: return t < .5f ? 4 * t * t * t : 1 - (float)Math.Pow(-2 * t + 2, 3) / 2;
                case Ease.InCirc: return 1 - (float)Math.Sqrt(1 - t * t);
                case Ease.OutCirc: return (float)Math.Sqrt(1 - (t - 1) * (t - 1));
                case Ease.InOutCirc: return t < .5f ? (1 - (float)Math.Sqrt(1 - 4 * t * t)) / 2 : ((float)Math.Sqrt(1 - Math.Pow(-2 * t + 2, 2)) + 1) / 2;
                case Ease.OutBack: return 1 + (c + 1) * (float)Math.Pow(t - 1, 3) + c * (float)Math.Pow(t - 1, 2);
                default: return 1 - (1 - t) * (1 - t);
            }
        }

        void Apply(int loop, float t)
        {
            if (start == null) start = get();
            float k = loopType == LoopType.Yoyo && loop % 2 == 1 ? Eased(1 - t) : loopType == LoopType.Incremental ? loop + Eased(t) : Eased(t);
            var v = new float[end.Length];
            for (int i = 0; i < v.Length; i++) v[i] = start[i] + (end[i] - start[i]) * k;
            set(v);
        }

        internal void Step(float dt)
        {
            elapsed += dt;
            float pos = elapsed - delay;
            if (pos < 0) return;
            if (duration <= 0 || loops > 0 && pos >= duration * loops) { Complete(); return; }
            int loop = (int)(pos / duration);
            Apply(loop, pos / duration - loop);
        }

        internal void Complete()
        {
            if (!active) return;
            int last = Math.Max(loops, 1) - 1;
            Apply(last, 1);
            active = false;
            try { onComplete?.Invoke(); } catch (Exception e) { Debug.LogException(e); }
        }
    }

    public class Tweener : Tween { internal Tweener(float[] end, float duration) : base(end, duration) { } }

    public static class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();
        static Runner runner;

        class Runner : MonoBehaviour { void Update() => DOTween.Update(); }

        static void Update()
        {
            foreach (var t in tweens.ToArray())
            {
                if (t.active && (t.owner is null || t.owner)) t.Step(t.independent ? Time.unscaledDeltaTime : Time.deltaTime);
                else t.active = false;
                if (!t.active) tweens.Remove(t);
            }
        }

        internal static Tweener Make(object target, Func<float[]> get, Action<float[]> set, float[] end, float duration)
        {
            if (runner == null)
            {
                var go = new GameObject("[DOTween]");
                Object.DontDestroyOnLoad(go);
                runner = go.AddComponent<Runner>();
            }
            var t = new Tweener(end, duration) { target = target, owner = target as Object, get = get, set = set };
            tweens.Add(t);
            return t;
        }

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            var t = Make(null, () => new[] { getter() }, v => setter(v[0]), new[] { endValue }, duration);
            t.owner = setter.Target as Object;
            return t;
        }

        internal static int Each(object target, Action<Tween> act)
        {
            int n = 0;
            foreach (var t in tweens.ToArray()) if (t.active && ReferenceEquals(t.target, target)) { act(t); n++; }
            return n;
        }

        public static int Kill(object targetOrId, bool complete = false) => Each(targetOrId, t => t.Kill(complete));
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { if (t != null) t.ease = ease; return t; }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween
        { if (t != null) { t.loops = loops; t.loopType = loopType; } return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { if (t != null) t.delay = delay; return t; }
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { if (t != null) t.independent = isIndependentUpdate; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { if (t != null) t.onComplete = action; return t; }
        public static void Complete(this Tween t) => t?.Complete();
        public static void Kill(this Tween t, bool complete = false) { if (complete) t?.Complete(); else if (t != null) t.active = false; }
    }

    public static class ShortcutExtensions
    {
        static float[] F(Vector3 v) => new[] { v.x, v.y, v.z };
        static Vector3 V(float[] f) => new Vector3(f[0], f[1], f[2]);
        static float[] F(Color c) => new[] { c.r, c.g, c.b, c.a };
        static Color C(float[] f) => new Color(f[0], f[1], f[2], f[3]);

        public static Tweener DOMove(this Transform t, Vector3 end, float duration) => DOTween.Make(t, () => F(t.position), v => t.position = V(v), F(end), duration);
        public static Tweener DOLocalMove(this Transform t, Vector3 end, float duration) => DOTween.Make(t, () => F(t.localPosition), v => t.localPosition = V(v), F(end), duration);
        public static Tweener DOScale(this Transform t, Vector3 end, float duration) => DOTween.Make(t, () => F(t.localScale), v => t.localScale = V(v), F(end), duration);
        /// <summary>
        /// Euler angles are interpolated number by number, unlike the real library, whose default
        /// rotate mode takes the shortest route. From 350 to 10 degrees, this stub turns 340
        /// degrees back through 180, while the real one turns 20 forward. DOLocalRotate below works
        /// the same way.
        /// </summary>
        public static Tweener DORotate(this Transform t, Vector3 end, float duration) => DOTween.Make(t, () => F(t.eulerAngles), v => t.eulerAngles = V(v), F(end), duration);
        public static Tweener DOLocalRotate(this Transform t, Vector3 end, float duration) => DOTween.Make(t, () => F(t.localEulerAngles), v => t.localEulerAngles = V(v), F(end), duration);

        static Tweener Axis(Transform t, int axis, float end, float duration, bool local) => DOTween.Make(t,
            () => new[] { local ? t.localPosition[axis] : t.position[axis] },
            v => { var p = local ? t.localPosition : t.position; p[axis] = v[0]; if (local) t.localPosition = p; else t.position = p; },
            new[] { end }, duration);

        public static Tweener DOMoveY(this Transform t, float end, float duration) => Axis(t, 1, end, duration, false);
        public static Tweener DOMoveZ(this Transform t, float end, float duration) => Axis(t, 2, end, duration, false);
        public static Tweener DOLocalMoveY(this Transform t, float end, float duration) => Axis(t, 1, end, duration, true);
        public static Tweener DOMoveX(this Rigidbody r, float end, float duration) => DOTween.Make(r,
            () => new[] { r.position.x }, v => r.position = new Vector3(v[0], r.position.y, r.position.z), new[] { end }, duration);

        public static Tweener DOAnchorPos(this RectTransform t, Vector2 end, float duration) => DOTween.Make(t,
            () => new[] { t.anchoredPosition.x, t.anchoredPosition.y }, v => t.anchoredPosition = new Vector2(v[0], v[1]), new[] { end.x, end.y }, duration);

        public static Tweener DOColor(this Graphic g, Color end, float duration) => DOTween.Make(g, () => F(g.color), v => g.color = C(v), F(end), duration);
        public static Tweener DOColor(this Material m, Color end, float duration) => DOTween.Make(m, () => F(m.color), v => m.color = C(v), F(end), duration);
        public static Tweener DOColor(this Camera c, Color end, float duration) => DOTween.Make(c, () => F(c.backgroundColor), v => c.backgroundColor = C(v), F(end), duration);
        public static Tweener DOColor(this Light l, Color end, float duration) => DOTween.Make(l, () => F(l.color), v => l.color = C(v), F(end), duration);
        public static Tweener DOFade(this Image i, float end, float duration) => DOTween.Make(i,
            () => new[] { i.color.a }, v => { var c = i.color; c.a = v[0]; i.color = c; }, new[] { end }, duration);

        public static int DOKill(this Component target, bool complete = false) => DOTween.Kill(target, complete);
        public static int DOComplete(this Component target) => DOTween.Each(target, t => t.Complete());
    }
}
