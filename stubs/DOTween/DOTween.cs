// Stand-in for DOTween (DG.Tweening): tweens, sequences and the shortcuts the scripts call, advanced by
// Time.deltaTime on the engine's frames.
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using Object = UnityEngine.Object;

namespace DG.Tweening
{
    public enum Ease { Linear, InSine, OutQuad, OutExpo, InExpo, OutBounce, InBack, OutBack }

    public enum LoopType { Restart, Yoyo }

    public enum RotateMode { Fast }

    public class Tween
    {
        internal object target;
        internal float delay, duration, elapsed;
        internal int loops = 1;
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad;
        internal Action onPlay, onUpdate, onStepComplete, onComplete, setup, from;
        internal Action<float> apply;
        internal bool killed;
        bool playing;
        int steps;

        internal float FullDuration => delay + (loops < 0 ? float.PositiveInfinity : duration * loops);

        /// <summary>
        /// Sends the tween to the given time since it started, delay included, and fires what that passes.
        /// </summary>
        internal void Goto(float time)
        {
            if (target is Object o && o == null)
            {
                killed = true;
                return;
            }
            elapsed = time;
            if (time < delay) return;
            if (!playing)
            {
                playing = true;
                setup?.Invoke();
                onPlay?.Invoke();
            }
            float t = time - delay;
            int total = loops < 0 ? int.MaxValue : loops;
            int done = duration > 0 ? (int)Math.Min(total, Math.Floor(t / duration)) : total;
            bool finished = done >= total;
            float local = finished ? duration : t - done * duration;
            bool back = loopType == LoopType.Yoyo && (finished ? total - 1 : done) % 2 == 1;
            Apply(back ? duration - local : local);
            onUpdate?.Invoke();
            for (; steps < done; steps++) onStepComplete?.Invoke();
            if (!finished) return;
            killed = true;
            onComplete?.Invoke();
        }

        internal virtual void Apply(float local) => apply?.Invoke(Eval(duration > 0 ? local / duration : 1));

        float Eval(float f)
        {
            const float c1 = 1.70158f, c3 = c1 + 1;
            switch (ease)
            {
                case Ease.InSine: return 1 - (float)Math.Cos(f * Math.PI / 2);
                case Ease.OutQuad: return 1 - (1 - f) * (1 - f);
                case Ease.OutExpo: return f >= 1 ? 1 : 1 - (float)Math.Pow(2, -10 * f);
                case Ease.InExpo: return f <= 0 ? 0 : (float)Math.Pow(2, 10 * f - 10);
                case Ease.InBack: return c3 * f * f * f - c1 * f * f;
                case Ease.OutBack: return 1 + c3 * (f - 1) * (f - 1) * (f - 1) + c1 * (f - 1) * (f - 1);
                case Ease.OutBounce:
                    const float n1 = 7.5625f, d1 = 2.75f;
                    if (f < 1 / d1) return n1 * f * f;
                    if (f < 2 / d1) return n1 * (f -= 1.5f / d1) * f + 0.75f;
                    if (f < 2.5f / d1) return n1 * (f -= 2.25f / d1) * f + 0.9375f;
                    return n1 * (f -= 2.625f / d1) * f + 0.984375f;
                default: return f;
            }
        }
    }

    /// <summary>
    /// Plays by itself. Append places a tween after all that is in it, Join alongside the last one appended;
    /// an added tween is driven by the sequence alone.
    /// </summary>
    public sealed class Sequence : Tween
    {
        readonly List<(float at, Tween tween)> items = new List<(float, Tween)>();
        float lastAt;

        public Sequence Append(Tween tween)
        {
            lastAt = duration;
            return Add(tween);
        }

        public Sequence Join(Tween tween) => Add(tween);

        Sequence Add(Tween tween)
        {
            DOTween.tweens.Remove(tween);
            items.Add((lastAt, tween));
            duration = Math.Max(duration, lastAt + tween.FullDuration);
            return this;
        }

        /// <summary>
        /// The sequence is already playing: nothing changes.
        /// </summary>
        public Sequence Play() => this;

        internal override void Apply(float local)
        {
            foreach (var (at, tween) in items.ToArray())
                if (!tween.killed && local >= at) tween.Goto(local - at);
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> tweens = new List<Tween>();
        static Driver driver;

        /// <summary>
        /// The hidden object that advances every tween on each frame.
        /// </summary>
        sealed class Driver : MonoBehaviour
        {
            void Update() => DOTween.Update(Time.deltaTime);
        }

        public static Sequence Sequence() => Add(new Sequence { ease = Ease.Linear });

        public static Tween To(Func<float> getter, Action<float> setter, float endValue, float duration) =>
            Make(null, getter, setter, endValue, duration, ShortcutExtensions.Lerp);

        public static Tween To(Func<int> getter, Action<int> setter, int endValue, float duration) =>
            Make(null, getter, setter, endValue, duration, (a, b, f) => (int)Math.Round(a + (b - a) * f));

        /// <summary>
        /// Kills every tween without callbacks.
        /// </summary>
        public static void KillAll()
        {
            foreach (var tween in tweens) tween.killed = true;
            tweens.Clear();
        }

        internal static T Add<T>(T tween) where T : Tween
        {
            if (driver == null)
            {
                var host = new GameObject("[DOTween]");
                Object.DontDestroyOnLoad(host);
                driver = host.AddComponent<Driver>();
            }
            tweens.Add(tween);
            return tween;
        }

        /// <summary>
        /// The tween starts from the value its target has when it starts playing; From() makes the target
        /// jump to the given value at once and animate back to the value it had.
        /// </summary>
        internal static Tween Make<T>(object target, Func<T> get, Action<T> set, T end, float duration, Func<T, T, float, T> lerp)
        {
            T start = default, to = end;
            bool isFrom = false;
            return Add(new Tween
            {
                target = target,
                duration = duration,
                setup = () => start = isFrom ? start : get(),
                apply = f => set(lerp(start, to, f)),
                from = () =>
                {
                    isFrom = true;
                    to = get();
                    set(start = end);
                }
            });
        }

        static void Update(float deltaTime)
        {
            foreach (var tween in tweens.ToArray())
            {
                if (!tween.killed)
                    try
                    {
                        tween.Goto(tween.elapsed + deltaTime);
                    }
                    catch (Exception e)
                    {
                        Debug.LogException(e);
                        tween.killed = true;
                    }
                if (tween.killed) tweens.Remove(tween);
            }
        }
    }

    public static class DOVirtual
    {
        public static Tween DelayedCall(float delay, Action callback) =>
            DOTween.Add(new Tween { duration = delay, ease = Ease.Linear }).OnComplete(callback);
    }

    public static class TweenSettingsExtensions
    {
        public static T From<T>(this T tween) where T : Tween => Set(tween, t => t.from());
        public static T SetEase<T>(this T tween, Ease ease) where T : Tween => Set(tween, t => t.ease = ease);
        public static T SetDelay<T>(this T tween, float delay) where T : Tween => Set(tween, t => t.delay = delay);

        /// <summary>
        /// -1 loops for ever.
        /// </summary>
        public static T SetLoops<T>(this T tween, int loops, LoopType loopType = LoopType.Restart) where T : Tween =>
            Set(tween, t => (t.loops, t.loopType) = (loops, loopType));

        public static T OnPlay<T>(this T tween, Action action) where T : Tween => Set(tween, t => t.onPlay = action);
        public static T OnUpdate<T>(this T tween, Action action) where T : Tween => Set(tween, t => t.onUpdate = action);
        public static T OnStepComplete<T>(this T tween, Action action) where T : Tween => Set(tween, t => t.onStepComplete = action);
        public static T OnComplete<T>(this T tween, Action action) where T : Tween => Set(tween, t => t.onComplete = action);

        static T Set<T>(T tween, Action<Tween> change) where T : Tween
        {
            change(tween);
            return tween;
        }
    }

    public static class ShortcutExtensions
    {
        internal static float Lerp(float a, float b, float f) => a + (b - a) * f;
        static Vector3 Lerp(Vector3 a, Vector3 b, float f) => a + (b - a) * f;

        public static Tween DOMove(this Transform transform, Vector3 endValue, float duration) =>
            DOTween.Make(transform, () => transform.position, v => transform.position = v, endValue, duration, Lerp);

        public static Tween DOMoveY(this Transform transform, float endValue, float duration) =>
            DOTween.Make(transform, () => transform.position.y, y => transform.position = new Vector3(transform.position.x, y, transform.position.z), endValue, duration, Lerp);

        public static Tween DOLocalMoveX(this Transform transform, float endValue, float duration) =>
            DOTween.Make(transform, () => transform.localPosition.x, x => transform.localPosition = new Vector3(x, transform.localPosition.y, transform.localPosition.z), endValue, duration, Lerp);

        public static Tween DOScale(this Transform transform, Vector3 endValue, float duration) =>
            DOTween.Make(transform, () => transform.localScale, v => transform.localScale = v, endValue, duration, Lerp);

        public static Tween DOScale(this Transform transform, float endValue, float duration) =>
            transform.DOScale(new Vector3(endValue, endValue, endValue), duration);

        public static Tween DOScaleY(this Transform transform, float endValue, float duration) =>
            DOTween.Make(transform, () => transform.localScale.y, y => transform.localScale = new Vector3(transform.localScale.x, y, transform.localScale.z), endValue, duration, Lerp);

        public static Tween DORotate(this Transform transform, Vector3 endValue, float duration, RotateMode mode) =>
            DOTween.Make(transform, () => transform.eulerAngles, v => transform.eulerAngles = v, endValue, duration, Lerp);

        public static Tween DOColor(this TextMeshProUGUI text, Color endValue, float duration) =>
            DOTween.Make(text, () => text.color, c => text.color = c, endValue, duration,
                (a, b, f) => new Color(Lerp(a.r, b.r, f), Lerp(a.g, b.g, f), Lerp(a.b, b.b, f), Lerp(a.a, b.a, f)));

        /// <summary>
        /// Kills the tweens of this transform without callbacks.
        /// </summary>
        public static void DOKill(this Transform transform)
        {
            foreach (var tween in DOTween.tweens)
                if (ReferenceEquals(tween.target, transform)) tween.killed = true;
        }

        /// <summary>
        /// Sends the tweens of this transform to their end, firing OnComplete.
        /// </summary>
        public static void DOComplete(this Transform transform)
        {
            foreach (var tween in DOTween.tweens.ToArray())
                if (ReferenceEquals(tween.target, transform) && !tween.killed && tween.loops >= 0) tween.Goto(tween.FullDuration);
        }
    }
}
