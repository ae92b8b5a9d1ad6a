// Stand-in for DOTween (DG.Tweening), the tweening library: sequences and the transform, camera and
// canvas-group tweens the game uses. Tweens run over game time from a hidden runner object.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        static readonly List<Tween> running = new List<Tween>();
        static DOTweenRunner runner;

        public static void Init()
        {
            EnsureRunner();
        }

        public static Sequence Sequence()
        {
            var sequence = new Sequence();
            Add(sequence);
            return sequence;
        }

        internal static void Add(Tween tween)
        {
            EnsureRunner();
            running.Add(tween);
        }

        static void EnsureRunner()
        {
            if (runner == null)
            {
                var go = new GameObject("[DOTween]");
                runner = go.AddComponent<DOTweenRunner>();
                UnityEngine.Object.DontDestroyOnLoad(go);
            }
        }

        // Advances every free-standing tween; a tween put into a sequence is run by the sequence.
        internal static void Step(float deltaTime)
        {
            var now = running.ToArray();
            foreach (var tween in now)
            {
                bool done = tween.owner != null;
                if (!done)
                {
                    tween.elapsed += deltaTime;
                    done = tween.Goto(tween.elapsed);
                }
                if (done)
                {
                    running.Remove(tween);
                }
            }
        }
    }

    // Hidden MonoBehaviour on "[DOTween]" that drives the tweens each frame.
    public class DOTweenRunner : MonoBehaviour
    {
        void Update()
        {
            DOTween.Step(Time.deltaTime);
        }
    }

    public abstract class Tween
    {
        internal Sequence owner;
        internal float elapsed;
        internal Action onComplete;
        bool completed;

        internal abstract float Duration { get; }

        // True while the tween may go on (its target, if any, still exists).
        internal abstract bool Alive { get; }

        internal abstract void Apply(float time);

        // Moves the tween to the given time since its start; true once it is over.
        internal bool Goto(float time)
        {
            if (completed)
            {
                return true;
            }
            if (!Alive)
            {
                completed = true;
                return true;
            }
            Apply(time);
            if (time >= Duration)
            {
                completed = true;
                if (onComplete != null)
                {
                    onComplete();
                }
            }
            return completed;
        }
    }

    public class Tweener : Tween
    {
        readonly UnityEngine.Object target;
        readonly float duration;
        readonly Action begin;
        readonly Action<float> set;
        readonly Func<float, float> ease;
        bool started;

        internal Tweener(UnityEngine.Object target, float duration, Action begin, Action<float> set, Func<float, float> ease)
        {
            this.target = target;
            this.duration = duration;
            this.begin = begin;
            this.set = set;
            this.ease = ease;
            DOTween.Add(this);
        }

        internal override float Duration { get { return duration; } }

        internal override bool Alive { get { return target != null; } }

        internal override void Apply(float time)
        {
            // Start values are read when the tween actually starts (inside a sequence: its turn).
            if (!started)
            {
                started = true;
                begin();
            }
            float t = duration > 0f ? Mathf.Clamp(time / duration, 0f, 1f) : 1f;
            // The last step lands exactly on the end value (1 means "at the end").
            set(t >= 1f ? 1f : ease(t));
        }

        // A value of the target eased from where it is at the start to endValue.
        internal static Tweener To<T>(UnityEngine.Object target, Func<T> get, Action<T> set, T endValue, float duration, Func<T, T, float, T> lerp)
        {
            T from = default(T);
            return new Tweener(target, duration,
                () => from = get(),
                t => set(t >= 1f ? endValue : lerp(from, endValue, t)),
                OutQuad);
        }

        internal static float OutQuad(float t)
        {
            return t * (2f - t);
        }

        internal static float Linear(float t)
        {
            return t;
        }
    }

    public class Sequence : Tween
    {
        readonly List<Tween> children = new List<Tween>();
        readonly List<float> starts = new List<float>();
        float lastStart;
        float duration;

        public Sequence Append(Tween tween)
        {
            Insert(duration, tween);
            return this;
        }

        public Sequence Join(Tween tween)
        {
            Insert(lastStart, tween);
            return this;
        }

        void Insert(float start, Tween tween)
        {
            tween.owner = this;
            children.Add(tween);
            starts.Add(start);
            lastStart = start;
            duration = Mathf.Max(duration, start + tween.Duration);
        }

        internal override float Duration { get { return duration; } }

        // A sequence stops with the first of its tweens whose target is gone.
        internal override bool Alive
        {
            get
            {
                foreach (var child in children)
                {
                    if (!child.Alive)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        internal override void Apply(float time)
        {
            for (int i = 0; i < children.Count; i++)
            {
                if (time >= starts[i])
                {
                    children[i].Goto(time - starts[i]);
                }
            }
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T OnComplete<T>(this T tween, Action action) where T : Tween
        {
            tween.onComplete = action;
            return tween;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform transform, Vector3 endValue, float duration)
        {
            return Tweener.To(transform, () => transform.position, v => transform.position = v, endValue, duration, Vector3.Lerp);
        }

        public static Tweener DOScale(this Transform transform, Vector3 endValue, float duration)
        {
            return Tweener.To(transform, () => transform.localScale, v => transform.localScale = v, endValue, duration, Vector3.Lerp);
        }

        // Swings the scale out by punch and back, vibrato times, each backswing scaled by
        // elasticity, dying away to the start scale at the end.
        public static Tweener DOPunchScale(this Transform transform, Vector3 punch, float duration, int vibrato, float elasticity)
        {
            Vector3 from = Vector3.zero;
            float swings = Mathf.Max(1, vibrato) + 1;
            return new Tweener(transform, duration,
                () => from = transform.localScale,
                t =>
                {
                    float s = Mathf.Sin(t * swings * (float)Math.PI);
                    if (s < 0f)
                    {
                        s *= elasticity;
                    }
                    transform.localScale = t >= 1f ? from : from + punch * (s * (1f - t));
                },
                Tweener.Linear);
        }

        public static Tweener DOOrthoSize(this Camera camera, float endValue, float duration)
        {
            return Tweener.To(camera, () => camera.orthographicSize, v => camera.orthographicSize = v, endValue, duration, Mathf.Lerp);
        }
    }

    public static class DOTweenModuleUI
    {
        public static Tweener DOFade(this CanvasGroup group, float endValue, float duration)
        {
            return Tweener.To(group, () => group.alpha, v => group.alpha = v, endValue, duration, Mathf.Lerp);
        }
    }
}
