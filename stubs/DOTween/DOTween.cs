// Small working replacement for DOTween (DG.Tweening): tweens on Transform, Graphic and Text really
// interpolate over the engine stand-in's frames, with ease curves, loops (Restart, Yoyo, Incremental,
// -1 for ever), OnComplete and OnKill, Kill and DOKill, sequences of intervals and callbacks, and
// DOTweenAnimation's DOPlayBackwards. A tween that completes is killed: OnComplete, then OnKill.
// A tween whose target was destroyed is killed.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease { Unset, Linear, OutSine, InQuad, OutQuad, InOutQuad, InOutQuart, OutQuint, InBack, OutBack, OutBounce }

    public enum LoopType { Restart, Yoyo, Incremental }

    public enum RotateMode { Fast }

    public enum ScrambleMode { None }

    public abstract class Tween
    {
        internal object target;
        internal float duration, elapsed;
        internal int loops = 1;
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad;
        internal TweenCallback onComplete, onKill;
        internal bool active = true, started;

        internal Tween()
        {
            DOTween.tweens.Add(this);
        }

        public void Kill(bool complete = false)
        {
            if (!active)
                return;
            if (complete && loops > 0)
            {
                Complete();
                return;
            }
            active = false;
            DOTween.tweens.Remove(this);
            DOTween.Call(onKill);
        }

        internal void Complete()
        {
            if (!started)
            {
                started = true;
                Startup();
            }
            Goto(duration * loops);
            active = false;
            DOTween.tweens.Remove(this);
            DOTween.Call(onComplete);
            DOTween.Call(onKill);
        }

        internal void Goto(float time)
        {
            int loop = duration > 0 ? (int)(time / duration) : loops;
            float t = duration > 0 ? (time - loop * duration) / duration : 1;
            if (loops > 0 && loop >= loops)
            {
                loop = loops - 1;
                t = 1;
            }
            Apply(loop, t);
        }

        internal virtual void Startup() { }

        internal abstract void Apply(int loop, float t);
    }

    public sealed class Tweener : Tween
    {
        readonly Func<float[]> getter;
        readonly Action<float[]> setter;
        readonly float[] endValue;
        readonly bool angles;
        float[] startValue, change;

        internal Tweener(object target, Func<float[]> getter, Action<float[]> setter, float[] endValue, float duration, bool angles = false)
        {
            this.target = target;
            this.getter = getter;
            this.setter = setter;
            this.endValue = endValue;
            this.duration = duration;
            this.angles = angles;
        }

        // The start value is read when the tween starts, on its first update.
        internal override void Startup()
        {
            startValue = getter();
            change = new float[endValue.Length];
            for (int i = 0; i < change.Length; i++)
            {
                float d = endValue[i] - startValue[i];
                change[i] = angles ? d - 360 * (float)Math.Round(d / 360) : d;
            }
        }

        internal override void Apply(int loop, float t)
        {
            bool backwards = loopType == LoopType.Yoyo && loop % 2 == 1;
            float e = DOTween.Evaluate(ease, backwards ? 1 - t : t);
            float[] v = new float[startValue.Length];
            for (int i = 0; i < v.Length; i++)
                v[i] = startValue[i] + change[i] * (loopType == LoopType.Incremental ? loop + e : e);
            setter(v);
        }
    }

    public sealed class Sequence : Tween
    {
        internal readonly List<KeyValuePair<float, TweenCallback>> callbacks = new List<KeyValuePair<float, TweenCallback>>();
        /// <summary>
        /// fired is never reset, so each callback runs once, in the first loop only. DOTween, by
        /// contrast, calls a looping sequence's callbacks again in every loop.
        /// </summary>
        int fired;

        internal override void Apply(int loop, float t)
        {
            while (fired < callbacks.Count && callbacks[fired].Key <= t * duration)
                DOTween.Call(callbacks[fired++].Value);
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> tweens = new List<Tween>();

        public static Sequence Sequence()
        {
            return new Sequence();
        }

        internal static void Step(float deltaTime)
        {
            foreach (Tween tween in tweens.ToArray())
            {
                if (!tween.active)
                    continue;
                if (tween.target is UnityEngine.Object o && o == null)
                {
                    tween.Kill();
                    continue;
                }
                if (!tween.started)
                {
                    tween.started = true;
                    tween.Startup();
                }
                tween.elapsed += deltaTime;
                if (tween.loops > 0 && tween.elapsed >= tween.duration * tween.loops)
                    tween.Complete();
                else
                    tween.Goto(tween.elapsed);
            }
        }

        internal static void Clear()
        {
            tweens.Clear();
        }

        internal static void Call(TweenCallback callback)
        {
            if (callback == null)
                return;
            try
            {
                callback();
            }
            catch (Exception e)
            {
                Engine.Fail(e);
            }
        }

        internal static int Kill(object target, bool complete)
        {
            if (target == null)
                return 0;
            List<Tween> found = tweens.FindAll(t => ReferenceEquals(t.target, target));
            foreach (Tween t in found)
                t.Kill(complete);
            return found.Count;
        }

        internal static float Evaluate(Ease ease, float t)
        {
            const float s = 1.70158f;
            switch (ease)
            {
                case Ease.Linear:
                    return t;
                case Ease.OutSine:
                    return (float)Math.Sin(t * Math.PI / 2);
                case Ease.InQuad:
                    return t * t;
                case Ease.InOutQuad:
                    return t < 0.5f ? 2 * t * t : 1 - 2 * (1 - t) * (1 - t);
                case Ease.InOutQuart:
                    return t < 0.5f ? 8 * t * t * t * t : 1 - 8 * (float)Math.Pow(1 - t, 4);
                case Ease.OutQuint:
                    return 1 - (float)Math.Pow(1 - t, 5);
                case Ease.InBack:
                    return t * t * ((s + 1) * t - s);
                case Ease.OutBack:
                    return (t - 1) * (t - 1) * ((s + 1) * (t - 1) + s) + 1;
                case Ease.OutBounce:
                    if (t < 1 / 2.75f)
                        return 7.5625f * t * t;
                    if (t < 2 / 2.75f)
                        return 7.5625f * (t -= 1.5f / 2.75f) * t + 0.75f;
                    if (t < 2.5f / 2.75f)
                        return 7.5625f * (t -= 2.25f / 2.75f) * t + 0.9375f;
                    return 7.5625f * (t -= 2.625f / 2.75f) * t + 0.984375f;
                default:
                    return 1 - (1 - t) * (1 - t);
            }
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            t.loops = loops == 0 ? 1 : loops;
            return t;
        }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            t.loopType = loopType;
            return t.SetLoops(loops);
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }

        public static T OnKill<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onKill = action;
            return t;
        }

        public static Sequence AppendInterval(this Sequence s, float interval)
        {
            s.duration += interval;
            return s;
        }

        public static Sequence AppendCallback(this Sequence s, TweenCallback callback)
        {
            s.callbacks.Add(new KeyValuePair<float, TweenCallback>(s.duration, callback));
            return s;
        }
    }

    public static class ShortcutExtensions
    {
        static float[] V(Vector3 v) { return new[] { v.x, v.y, v.z }; }

        static Vector3 V(float[] v) { return new Vector3(v[0], v[1], v[2]); }

        /// <summary>
        /// snapping is ignored by these moves and the values are never rounded. In DOTween, passing
        /// true rounds them to whole numbers.
        /// </summary>
        public static Tweener DOMove(this Transform t, Vector3 endValue, float duration, bool snapping = false)
        {
            return new Tweener(t, () => V(t.position), v => t.position = V(v), V(endValue), duration);
        }

        public static Tweener DOMoveX(this Transform t, float endValue, float duration, bool snapping = false)
        {
            return new Tweener(t, () => new[] { t.position.x }, v => t.position = new Vector3(v[0], t.position.y, t.position.z), new[] { endValue }, duration);
        }

        public static Tweener DOMoveY(this Transform t, float endValue, float duration, bool snapping = false)
        {
            return new Tweener(t, () => new[] { t.position.y }, v => t.position = new Vector3(t.position.x, v[0], t.position.z), new[] { endValue }, duration);
        }

        public static Tweener DOScale(this Transform t, Vector3 endValue, float duration)
        {
            return new Tweener(t, () => V(t.localScale), v => t.localScale = V(v), V(endValue), duration);
        }

        public static Tweener DOScale(this Transform t, float endValue, float duration)
        {
            return t.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DOScaleX(this Transform t, float endValue, float duration)
        {
            return new Tweener(t, () => new[] { t.localScale.x }, v => t.localScale = new Vector3(v[0], t.localScale.y, t.localScale.z), new[] { endValue }, duration);
        }

        public static Tweener DOScaleY(this Transform t, float endValue, float duration)
        {
            return new Tweener(t, () => new[] { t.localScale.y }, v => t.localScale = new Vector3(t.localScale.x, v[0], t.localScale.z), new[] { endValue }, duration);
        }

        public static Tweener DOScaleZ(this Transform t, float endValue, float duration)
        {
            return new Tweener(t, () => new[] { t.localScale.z }, v => t.localScale = new Vector3(t.localScale.x, t.localScale.y, v[0]), new[] { endValue }, duration);
        }

        // RotateMode.Fast: each angle takes the shortest way.
        public static Tweener DORotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return new Tweener(t, () => V(t.eulerAngles), v => t.rotation = Quaternion.Euler(V(v)), V(endValue), duration, true);
        }

        public static Tweener DOFade(this Graphic g, float endValue, float duration)
        {
            return new Tweener(g, () => new[] { g.color.a }, v => g.color = new Color(g.color.r, g.color.g, g.color.b, v[0]), new[] { endValue }, duration);
        }

        public static Tweener DOColor(this Graphic g, Color endValue, float duration)
        {
            return new Tweener(g, () => new[] { g.color.r, g.color.g, g.color.b, g.color.a }, v => g.color = new Color(v[0], v[1], v[2], v[3]), new[] { endValue.r, endValue.g, endValue.b, endValue.a }, duration);
        }

        // The text types out: the end text's first characters replace the start text's.
        public static Tweener DOText(this Text t, string endValue, float duration, bool richTextEnabled = true, ScrambleMode scrambleMode = ScrambleMode.None, string scrambleChars = null)
        {
            // richTextEnabled, scrambleMode and scrambleChars are ignored, so rich-text tags are
            // typed out one character at a time. DOTween keeps tags whole when richTextEnabled is
            // true.
            string start = null;
            return new Tweener(t, () =>
            {
                start = t.text;
                return new[] { 0f };
            }, v =>
            {
                int n = (int)Math.Round(endValue.Length * v[0]);
                t.text = endValue.Substring(0, n) + (start.Length > n ? start.Substring(n) : string.Empty);
            }, new[] { 1f }, duration);
        }

        public static int DOKill(this Component target, bool complete = false)
        {
            return DOTween.Kill(target, complete);
        }
    }

    // The inspector-made tween of a button: it scales the object to endValueV3 when enabled, and back.
    public class DOTweenAnimation : MonoBehaviour
    {
        public Vector3 endValueV3 = Vector3.one;
        public float duration = 0.3f;
        Vector3 startValue;

        void OnEnable()
        {
            // OnEnable here always starts a scale tween. DOTween's component instead plays the
            // tween set in its inspector, whose kind, ease and autoplay can differ.
            startValue = transform.localScale;
            transform.DOScale(endValueV3, duration);
        }

        public void DOPlayBackwards()
        {
            // This stub kills every tween on the transform and starts a new scale tween, with the
            // default ease, toward the scale read in OnEnable. DOTween's component instead plays
            // its own tween in reverse.
            transform.DOKill();
            transform.DOScale(startValue, duration);
        }
    }
}
