// Stands in for DOTween (DG.Tweening, Demigiant): the static DOTween class and the hidden
// "[DOTween]" object whose Update advances every running tween by Time.deltaTime each frame.
// Tweens whose target was destroyed are dropped.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        private static readonly List<Tween> running = new List<Tween>();
        private static DOTweenComponent host;

        public static Sequence Sequence()
        {
            Sequence s = new Sequence();
            Register(s);
            return s;
        }

        // Virtual tween from startValue to endValue, reported through setter.
        public static Tweener To(DOSetter<float> setter, float startValue, float endValue, float duration)
        {
            Tweener t = new Tweener(null, duration, null, e => setter(startValue + (endValue - startValue) * e));
            Register(t);
            return t;
        }

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            float from = 0f;
            Tweener t = new Tweener(null, duration, () => from = getter(), e => setter(from + (endValue - from) * e));
            Register(t);
            return t;
        }

        // Kills the running (not nested) tweens whose target is targetOrId; returns how many.
        public static int Kill(object targetOrId, bool complete = false)
        {
            if (targetOrId == null) return 0;
            int count = 0;
            foreach (Tween t in running.ToArray())
            {
                if (t.killed || t.completed || !ReferenceEquals(t.target, targetOrId)) continue;
                t.Kill(complete);
                count++;
            }
            running.RemoveAll(t => t.killed || t.completed);
            return count;
        }

        internal static void Register(Tween t)
        {
            if (host == null)
            {
                // The previous host went with EngineHost.Reset (or was never made): start clean.
                running.Clear();
                GameObject go = new GameObject("[DOTween]");
                Object.DontDestroyOnLoad(go);
                host = go.AddComponent<DOTweenComponent>();
            }
            running.Add(t);
        }

        // A tween put into a sequence stops running on its own.
        internal static void Adopt(Tween t)
        {
            t.isNested = true;
            running.Remove(t);
        }

        internal static void Update(float dt)
        {
            foreach (Tween t in running.ToArray())
            {
                if (t.killed || t.completed || t.isNested) continue;
                if (t.TargetDestroyed)
                {
                    t.killed = true;
                    continue;
                }
                t.Step(dt);
            }
            running.RemoveAll(t => t.killed || t.completed || t.isNested);
        }
    }

    internal class DOTweenComponent : MonoBehaviour
    {
        private void Update()
        {
            DOTween.Update(Time.deltaTime);
        }
    }
}
