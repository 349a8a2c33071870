// Stand-in for DG.Tweening (DOTween): tweens and sequences driven by the engine's frame.
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening.Core;

namespace DG.Tweening.Core {
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);
}

namespace DG.Tweening {
    public delegate void TweenCallback();

    /// <summary>
    /// DOTween also has an Incremental loop type; this stub has only Restart and Yoyo.
    /// </summary>
    public enum LoopType { Restart, Yoyo }

    /// <summary>
    /// Only Normal exists in this stub; DOTween also has Late, Fixed and Manual updates, each run
    /// at its own point of the frame.
    /// </summary>
    public enum UpdateType { Normal }

    // Linear, then In/Out/InOut of each curve family in that order (see Tween.Evaluate).
    public enum Ease {
        /// <summary>
        /// DOTween's Ease starts with an Unset value, so Linear is 0 here but not there. DOTween
        /// also has Circ, Elastic, Back, Bounce and Flash eases, which this stub lacks.
        /// </summary>
        Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, InCubic, OutCubic, InOutCubic,
        InQuart, OutQuart, InOutQuart, InQuint, OutQuint, InOutQuint, InExpo, OutExpo, InOutExpo
    }

    public abstract class Tween {
        internal float duration, position;
        internal int loops = 1;
        internal LoopType loopType;
        internal Ease ease;
        internal bool independentUpdate, started, complete, killed;

        internal float fullDuration => loops < 0 ? float.PositiveInfinity : duration * loops;

        // The loop holding pos; a loop's end belongs to it, not to the next one.
        internal int LoopAt(float pos) {
            if (duration <= 0f || pos <= 0f) return 0;
            int loop = (int)Math.Ceiling(pos / duration) - 1;
            return loops > 0 ? Math.Min(loop, loops - 1) : loop;
        }

        // Eased 0..1 progress at pos; every other Yoyo loop runs backwards.
        internal float ProgressAt(float pos) {
            if (duration <= 0f) return 1f;
            int loop = LoopAt(pos);
            float t = (pos - loop * duration) / duration;
            if (loopType == LoopType.Yoyo && loop % 2 == 1) t = 1f - t;
            return Evaluate(ease, t);
        }

        // Moves to a position on the tween's own time line; the first move captures start values.
        internal void Goto(float to, bool callbacks) {
            bool fresh = !started;
            if (fresh) { started = true; Begin(); }
            to = Math.Min(to, fullDuration);
            float from = position;
            position = to;
            complete = to >= fullDuration;
            Render(from, to, fresh, callbacks);
        }

        internal abstract void Begin();
        internal abstract void Render(float from, float to, bool fresh, bool callbacks);

        internal static float Evaluate(Ease ease, float t) {
            if (t <= 0f) return 0f;
            if (t >= 1f) return 1f;
            if (ease == Ease.Linear) return t;
            int family = ((int)ease - 1) / 3, kind = ((int)ease - 1) % 3;
            if (kind == 0) return In(family, t);
            if (kind == 1) return 1f - In(family, 1f - t);
            return t < 0.5f ? In(family, 2f * t) / 2f : 1f - In(family, 2f - 2f * t) / 2f;
        }

        static float In(int family, float t) {
            switch (family) {
                case 0: return 1f - MathF.Cos(t * MathF.PI / 2f);
                case 5: return t <= 0f ? 0f : MathF.Pow(2f, 10f * t - 10f);
                default: return MathF.Pow(t, family + 1);
            }
        }
    }

    public class Tweener : Tween {
        readonly Action _begin;
        readonly Action<float> _apply;

        internal Tweener(float duration, Action begin, Action<float> apply) {
            this.duration = duration;
            ease = Ease.OutQuad;
            _begin = begin;
            _apply = apply;
            DOTween.Add(this);
        }

        internal override void Begin() => _begin();
        internal override void Render(float from, float to, bool fresh, bool callbacks) => _apply(ProgressAt(to));
    }

    public sealed class Sequence : Tween {
        readonly List<(float at, Tween tween, TweenCallback callback)> _items = new List<(float, Tween, TweenCallback)>();
        internal float lastStart;

        internal Sequence() {
            ease = Ease.Linear;
            DOTween.Add(this);
        }

        internal Sequence Add(float at, Tween tween, TweenCallback callback) {
            if (tween != null) DOTween.Remove(tween);
            int i = _items.Count;
            while (i > 0 && _items[i - 1].at > at) i--;
            _items.Insert(i, (at, tween, callback));
            duration = Math.Max(duration, at + (tween != null ? tween.fullDuration : 0f));
            lastStart = at;
            return this;
        }

        internal override void Begin() { }

        // Walks the time line loop by loop; a Restart loop rewinds its children without callbacks.
        internal override void Render(float from, float to, bool fresh, bool callbacks) {
            if (duration <= 0f) { Timeline(fresh ? -1f : 0f, 0f, callbacks); return; }
            int first = LoopAt(from), last = LoopAt(to);
            float a = fresh ? -1f : ProgressAt(from) * duration;
            for (int loop = first; loop <= last && !killed; loop++) {
                bool back = loopType == LoopType.Yoyo && loop % 2 == 1;
                if (loop > first && loopType == LoopType.Restart) { Timeline(a, 0f, false); a = -1f; }
                float b = loop == last ? ProgressAt(to) * duration : back ? 0f : duration;
                Timeline(a, b, callbacks);
                a = b;
            }
        }

        // Moves the time line from a to b (a = -1: before the start): children in time order,
        // callbacks that lie in (a, b].
        void Timeline(float a, float b, bool callbacks) {
            bool forward = b >= a;
            for (int n = 0; n < _items.Count && !killed; n++) {
                var (at, tween, callback) = _items[forward ? n : _items.Count - 1 - n];
                if (tween != null) {
                    float full = tween.fullDuration;
                    float t = b >= at + full ? full : b <= at ? 0f : b - at;
                    if (tween.started ? tween.position != t : b >= at) tween.Goto(t, callbacks);
                } else if (callbacks && (forward ? at > a && at <= b : at < a && at >= b)) {
                    callback();
                }
            }
        }
    }

    public static class DOTween {
        static readonly List<Tween> _tweens = new List<Tween>();

        internal static void Add(Tween t) => _tweens.Add(t);
        internal static void Remove(Tween t) => _tweens.Remove(t);

        // One frame: tweens made during it wait for the next. A tween that throws is killed, as in
        // DOTween's safe mode.
        internal static void Step(float scaledDelta, float unscaledDelta) {
            // Tweens move only when the host calls Step. DOTween advances them by itself from its
            // own component each frame.
            foreach (var t in _tweens.ToArray()) {
                if (t.killed) continue;
                try {
                    t.Goto(t.position + (t.independentUpdate ? unscaledDelta : scaledDelta), true);
                } catch (Exception e) {
                    Debug.LogWarning("DOTween: tween killed after an error: " + e);
                    t.killed = true;
                }
                if (t.complete || t.killed) {
                    t.killed = true;
                    _tweens.Remove(t);
                }
            }
        }

        internal static void Clear() {
            foreach (var t in _tweens) t.killed = true;
            _tweens.Clear();
        }

        public static Sequence Sequence() => new Sequence();

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration) {
            float start = 0f;
            return new Tweener(duration, () => start = getter(), p => setter(p == 1f ? endValue : start + (endValue - start) * p));
        }

        public static Tweener To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration) {
            Vector3 start = Vector3.zero;
            return new Tweener(duration, () => start = getter(), p => setter(p == 1f ? endValue : Vector3.LerpUnclamped(start, endValue, p)));
        }

        public static Tweener To(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration) {
            Color start = default;
            return new Tweener(duration, () => start = getter(), p => setter(p == 1f ? endValue : Color.LerpUnclamped(start, endValue, p)));
        }

        // Rotates to the euler angles endValue, each axis the short way round.
        public static Tweener To(DOGetter<Quaternion> getter, DOSetter<Quaternion> setter, Vector3 endValue, float duration) {
            Vector3 start = Vector3.zero, turn = Vector3.zero;
            return new Tweener(duration, () => {
                start = getter().eulerAngles;
                turn = new Vector3(Shortest(endValue.x - start.x), Shortest(endValue.y - start.y), Shortest(endValue.z - start.z));
            }, p => setter(Quaternion.Euler(p == 1f ? endValue : start + turn * p)));
        }

        static float Shortest(float angle) {
            angle %= 360f;
            return angle > 180f ? angle - 360f : angle < -180f ? angle + 360f : angle;
        }
    }

    public static class DOVirtual {
        public static Tween DelayedCall(float delay, TweenCallback callback, bool ignoreTimeScale = true) =>
            DOTween.Sequence().AppendInterval(delay).AppendCallback(callback).SetUpdate(UpdateType.Normal, ignoreTimeScale);
    }

    public static class TweenSettingsExtensions {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }

        // -1 loops forever.
        public static T SetLoops<T>(this T t, int loops) where T : Tween { t.loops = loops == 0 ? 1 : loops; return t; }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween {
            t.loopType = loopType;
            return t.SetLoops(loops);
        }

        /// <summary>
        /// The updateType argument is ignored, so every tween steps in Step whatever type is asked
        /// for. Only the choice between scaled and unscaled time is kept.
        /// </summary>
        public static T SetUpdate<T>(this T t, UpdateType updateType, bool isIndependentUpdate) where T : Tween {
            t.independentUpdate = isIndependentUpdate;
            return t;
        }

        public static Sequence Append(this Sequence s, Tween t) => s.Add(s.duration, t, null);
        public static Sequence Join(this Sequence s, Tween t) => s.Add(s.lastStart, t, null);
        public static Sequence Insert(this Sequence s, float atPosition, Tween t) => s.Add(atPosition, t, null);
        public static Sequence AppendCallback(this Sequence s, TweenCallback callback) => s.Add(s.duration, null, callback);

        public static Sequence AppendInterval(this Sequence s, float interval) {
            s.lastStart = s.duration;
            s.duration += interval;
            return s;
        }
    }

    public static class TweenExtensions {
        // complete: jump to the end values first, without firing the callbacks on the way.
        public static void Kill(this Tween t, bool complete = false) {
            if (t.killed) return;
            if (complete) t.Goto(t.loops < 0 ? (t.LoopAt(t.position) + 1) * t.duration : t.fullDuration, false);
            t.killed = true;
            DOTween.Remove(t);
        }

        // Playing from creation (auto-play) until complete or killed.
        public static bool IsPlaying(this Tween t) => !t.killed && !t.complete;
    }
}
