// Stand-in for DOTween (DG.Tweening): a small working replacement with only what the game calls.
// Tweens advance each frame by the scaled delta time, driven by a hidden object kept across scenes,
// take their start value when they start, play one after another in a sequence, call OnComplete
// each time they end, and stop when their target is destroyed.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    public enum Ease { Linear, InOutSine }

    public abstract class Tween
    {
        public float timeScale = 1;
        internal UnityEngine.Object target;
        internal TweenCallback onComplete;

        // The time left over once the tween ends, or -1 while it runs.
        internal abstract float Run(float dt);
        internal abstract void Rewind();
        internal virtual bool TargetDestroyed { get { return !ReferenceEquals(target, null) && target == null; } }
    }

    public sealed class Tweener : Tween
    {
        private readonly float duration;
        private readonly Func<Action<float>> startup;
        private Action<float> apply;
        /// <summary>
        /// With no SetEase a tweener runs linearly here, while DOTween's default ease is OutQuad;
        /// only Linear and InOutSine exist in this stub.
        /// </summary>
        private Ease ease;
        private float elapsed;

        // startup takes the start value and gives the setter for an eased 0..1 progress.
        internal Tweener(UnityEngine.Object target, float duration, Func<Action<float>> startup)
        {
            this.target = target;
            this.duration = duration;
            this.startup = startup;
            DOTween.Add(this);
        }

        public Tweener SetEase(Ease value) { ease = value; return this; }
        public Tweener OnComplete(TweenCallback action) { onComplete = action; return this; }

        internal override float Run(float dt)
        {
            apply = apply ?? startup();
            elapsed += dt * timeScale;
            float p = duration > 0 ? Math.Min(elapsed / duration, 1) : 1;
            apply(ease == Ease.InOutSine ? (1 - (float)Math.Cos(Math.PI * p)) / 2 : p);
            if (p < 1) return -1;
            onComplete?.Invoke();
            return elapsed - duration;
        }

        internal override void Rewind() { elapsed = 0; }
    }

    public sealed class Sequence : Tween
    {
        private readonly List<Tween> tweens = new List<Tween>();
        private int loops = 1;
        private int loopsDone;
        private int index;

        public Sequence Append(Tween tween)
        {
            DOTween.Remove(tween);
            tweens.Add(tween);
            return this;
        }

        /// <summary>-1 loops forever; each loop restarts from the first tween.</summary>
        public Sequence SetLoops(int value) { loops = value; return this; }
        public Sequence Play() { return this; }

        internal override float Run(float dt)
        {
            dt *= timeScale;
            while (true)
            {
                dt = tweens[index].Run(dt);
                if (dt < 0) return -1;
                if (++index < tweens.Count) continue;
                index = 0;
                if (loops >= 0 && ++loopsDone >= loops)
                {
                    onComplete?.Invoke();
                    return dt;
                }
                tweens.ForEach(t => t.Rewind());
            }
        }

        internal override void Rewind() { index = 0; tweens.ForEach(t => t.Rewind()); }
        internal override bool TargetDestroyed { get { return tweens.Any(t => t.TargetDestroyed); } }
    }

    public static class DOTween
    {
        private static DOTweenComponent runner;

        internal static void Add(Tween tween)
        {
            if (runner == null)
            {
                var go = new GameObject("[DOTween]");
                UnityEngine.Object.DontDestroyOnLoad(go);
                runner = go.AddComponent<DOTweenComponent>();
            }
            runner.tweens.Add(tween);
        }

        internal static void Remove(Tween tween) { runner.tweens.Remove(tween); }

        public static Sequence Sequence()
        {
            var sequence = new Sequence();
            Add(sequence);
            return sequence;
        }

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return new Tweener(null, duration, () =>
            {
                float start = getter();
                return e => setter(start + (endValue - start) * e);
            });
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                Vector3 start = target.position;
                return e => target.position = Vector3.LerpUnclamped(start, endValue, e);
            });
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                float start = target.localPosition.y;
                return e => target.localPosition.y = start + (endValue - start) * e;
            });
        }

        /// <summary>Turns the shortest way from the current angles to the given ones.</summary>
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                Vector3 start = target.eulerAngles;
                start = new Vector3(Nearest(start.x, endValue.x), Nearest(start.y, endValue.y), Nearest(start.z, endValue.z));
                return e => target.rotation = Quaternion.Euler(Vector3.LerpUnclamped(start, endValue, e));
            });
        }

        static float Nearest(float start, float end) { return end - (((end - start) % 360 + 540) % 360 - 180); }
    }

    /// <summary>The hidden object that runs the tweens each frame.</summary>
    public class DOTweenComponent : MonoBehaviour
    {
        internal readonly List<Tween> tweens = new List<Tween>();

        private void Update()
        {
            foreach (Tween tween in tweens.ToList())
            {
                if (tween.TargetDestroyed || tween.Run(Time.deltaTime) >= 0)
                {
                    tweens.Remove(tween);
                }
            }
        }
    }
}
