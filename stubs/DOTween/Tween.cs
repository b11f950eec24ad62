// Stands in for DOTween (DG.Tweening, Demigiant): the tween base class, Tweener and Sequence.
// A tween runs on scaled time from the frame after it is made, captures its start value on its
// first step, interpolates with its ease and completes at its duration (OnComplete, then it is
// removed). Tweens put into a Sequence are driven by that sequence only.
using System;
using System.Collections.Generic;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    public enum Ease
    {
        Unset,
        Linear,
        InSine,
        OutSine,
        InOutSine,
        InQuad,
        OutQuad,
        InOutQuad,
        InCubic,
        OutCubic,
        InOutCubic
    }

    public abstract class Tween
    {
        // What DOTween.Kill(target) and DOKill match; shortcuts set it to the tweened component.
        public object target;

        internal TweenCallback onComplete;
        internal TweenCallback onUpdate;
        internal Ease easeType = Ease.OutQuad;
        internal float elapsed;
        internal bool killed;
        internal bool completed;
        internal bool isNested;

        internal abstract float Duration { get; }

        // Moves the tween to time (seconds since it started), clamped to its duration.
        internal abstract void GotoTime(float time);

        internal void Step(float dt)
        {
            GotoTime(elapsed + dt);
        }

        internal bool TargetDestroyed
        {
            get
            {
                UnityEngine.Object o = target as UnityEngine.Object;
                return !ReferenceEquals(o, null) && o == null;
            }
        }

        internal void FinishIfDone()
        {
            if (!completed && !killed && elapsed >= Duration)
            {
                completed = true;
                if (onComplete != null) onComplete();
            }
        }

        public void Kill(bool complete = false)
        {
            if (killed) return;
            if (complete && !completed) GotoTime(Duration);
            killed = true;
        }

        public bool IsActive()
        {
            return !killed && !completed;
        }

        public bool IsPlaying()
        {
            return IsActive();
        }

        internal static float Evaluate(Ease ease, float t)
        {
            if (t <= 0f) return 0f;
            if (t >= 1f) return 1f;
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InSine: return 1f - (float)Math.Cos(t * Math.PI / 2);
                case Ease.OutSine: return (float)Math.Sin(t * Math.PI / 2);
                case Ease.InOutSine: return -0.5f * ((float)Math.Cos(Math.PI * t) - 1f);
                case Ease.InQuad: return t * t;
                case Ease.InOutQuad: return t < 0.5f ? 2f * t * t : 1f - 2f * (1f - t) * (1f - t);
                case Ease.InCubic: return t * t * t;
                case Ease.OutCubic: { float u = 1f - t; return 1f - u * u * u; }
                case Ease.InOutCubic: return t < 0.5f ? 4f * t * t * t : 1f - 4f * (1f - t) * (1f - t) * (1f - t);
                default: return 1f - (1f - t) * (1f - t); // OutQuad, DOTween's default
            }
        }
    }

    public sealed class Tweener : Tween
    {
        private readonly float duration;
        private readonly Action startup;
        private readonly Action<float> apply;
        private bool started;

        internal Tweener(object target, float duration, Action startup, Action<float> apply)
        {
            this.target = target;
            this.duration = duration < 0f ? 0f : duration;
            this.startup = startup;
            this.apply = apply;
        }

        internal override float Duration { get { return duration; } }

        internal override void GotoTime(float time)
        {
            if (killed || completed) return;
            if (!started)
            {
                started = true;
                if (startup != null) startup();
            }
            elapsed = time < duration ? time : duration;
            apply(Evaluate(easeType, duration > 0f ? elapsed / duration : 1f));
            if (onUpdate != null) onUpdate();
            FinishIfDone();
        }
    }

    public sealed class Sequence : Tween
    {
        private sealed class Item
        {
            public float at;
            public Tween tween;
            public TweenCallback callback;
            public bool done;
        }

        private readonly List<Item> items = new List<Item>();
        private float duration;
        private float lastStart;

        internal Sequence()
        {
            easeType = Ease.Linear;
        }

        internal override float Duration { get { return duration; } }

        public Sequence Append(Tween t)
        {
            return Insert(duration, t);
        }

        public Sequence Join(Tween t)
        {
            return Insert(lastStart, t);
        }

        public Sequence Insert(float atPosition, Tween t)
        {
            if (t == null) return this;
            DOTween.Adopt(t);
            items.Add(new Item { at = atPosition, tween = t });
            lastStart = atPosition;
            float end = atPosition + t.Duration;
            if (end > duration) duration = end;
            return this;
        }

        public Sequence AppendInterval(float interval)
        {
            duration += interval;
            return this;
        }

        public Sequence AppendCallback(TweenCallback callback)
        {
            items.Add(new Item { at = duration, callback = callback });
            return this;
        }

        internal override void GotoTime(float time)
        {
            if (killed || completed) return;
            // A sequence never applies its own ease. The elapsed time goes straight to the nested
            // tweens and callbacks, so the Linear set in the constructor, or any ease a caller
            // sets on a Sequence, changes nothing in this stub. DOTween, by contrast, eases a
            // whole Sequence as one timeline.
            elapsed = time < duration ? time : duration;
            for (int i = 0; i < items.Count && !killed; i++)
            {
                Item item = items[i];
                if (item.done || item.at > elapsed) continue;
                if (item.callback != null)
                {
                    item.done = true;
                    item.callback();
                    continue;
                }
                Tween t = item.tween;
                if (t.killed || t.TargetDestroyed)
                {
                    item.done = true;
                    continue;
                }
                t.GotoTime(elapsed - item.at);
                if (t.completed || t.killed) item.done = true;
            }
            if (killed) return;
            if (onUpdate != null) onUpdate();
            FinishIfDone();
        }
    }
}
