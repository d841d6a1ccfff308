// Stand-in for DOTween (DG.Tweening): the tweens the game starts, run on scaled time once a frame;
// a tween whose target is destroyed is dropped.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public enum Ease { OutQuad, InOutQuart, InOutCirc }

    public enum LoopType { Restart, Yoyo }

    public delegate void TweenCallback();

    public class Tweener
    {
        readonly UnityEngine.Object target;
        readonly Func<Vector3> get;
        readonly Action<Vector3> set;
        Vector3 from, to;
        readonly float duration;
        float elapsed;
        int loops = 1;
        LoopType loopType;
        Ease ease;
        TweenCallback onComplete;

        internal Tweener(UnityEngine.Object target, Func<Vector3> get, Action<Vector3> set, Vector3 to, float duration)
        {
            this.target = target;
            this.get = get;
            this.set = set;
            from = get();
            this.to = to;
            this.duration = duration;
            DOTween.tweens.Add(this);
        }

        /// <summary>Jumps to the given value and tweens back to the current one.</summary>
        public Tweener From()
        {
            Vector3 end = from;
            from = to;
            to = end;
            set(from);
            return this;
        }

        public Tweener SetEase(Ease e) { ease = e; return this; }
        /// <summary>
        /// A count of -1, which DOTween treats as looping forever, ends the tween on its first step
        /// here, since every loop index is at least -1.
        /// </summary>
        public Tweener SetLoops(int count, LoopType type) { loops = count; loopType = type; return this; }
        public Tweener OnComplete(TweenCallback action) { onComplete = action; return this; }

        /// <summary>False once finished or dropped.</summary>
        internal bool Step(float dt)
        {
            if (!target) return false;
            elapsed += dt;
            int loop = duration <= 0 ? loops : (int)(elapsed / duration);
            bool done = loop >= loops;
            float t = done ? 1 : (elapsed - loop * duration) / duration;
            if (loopType == LoopType.Yoyo && (done ? loops - 1 : loop) % 2 == 1) t = 1 - t;
            float e = Eased(t);
            set(from + (to - from) * e);
            if (done && onComplete != null)
            {
                try { onComplete(); }
                catch (Exception x) { Player.Report(x); }
            }
            return !done;
        }

        float Eased(float t)
        {
            switch (ease)
            {
                case Ease.InOutQuart: return t < 0.5f ? 8 * t * t * t * t : 1 - (float)Math.Pow(-2 * t + 2, 4) / 2;
                case Ease.InOutCirc: return t < 0.5f ? (1 - (float)Math.Sqrt(1 - 4 * t * t)) / 2 : ((float)Math.Sqrt(1 - Math.Pow(-2 * t + 2, 2)) + 1) / 2;
                default: return 1 - (1 - t) * (1 - t);
            }
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tweener> tweens = new List<Tweener>();

        internal static void Step(float dt)
        {
            if (dt <= 0) return;
            foreach (Tweener t in tweens.ToArray())
                if (!t.Step(dt)) tweens.Remove(t);
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform t, Vector3 to, float duration) { return new Tweener(t, () => t.position, v => t.position = v, to, duration); }

        public static Tweener DOMoveY(this Transform t, float y, float duration)
        {
            return new Tweener(t, () => new Vector3(t.position.y, 0, 0), v => t.position = new Vector3(t.position.x, v.x, t.position.z), new Vector3(y, 0, 0), duration);
        }

        public static Tweener DOScale(this Transform t, float scale, float duration) { return new Tweener(t, () => t.localScale, v => t.localScale = v, Vector3.one * scale, duration); }

        public static Tweener DOFade(this SpriteRenderer r, float alpha, float duration)
        {
            return new Tweener(r, () => new Vector3(r.color.a, 0, 0), v => r.color = new Color(r.color.r, r.color.g, r.color.b, v.x), new Vector3(alpha, 0, 0), duration);
        }
    }
}
