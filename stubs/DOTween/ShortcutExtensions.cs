// Stands in for DOTween's shortcut extensions (DG.Tweening.ShortcutExtensions and the UI/Camera
// module shortcuts) and its chained settings (TweenSettingsExtensions): only the ones the
// game's scripts call. Each shortcut's target is the component it is called on.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }

        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onUpdate = action;
            return t;
        }

        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.easeType = ease == Ease.Unset ? Ease.OutQuad : ease;
            return t;
        }
    }

    public static class ShortcutExtensions
    {
        private static Tweener Make(object target, float duration, Action startup, Action<float> apply)
        {
            Tweener t = new Tweener(target, duration, startup, apply);
            DOTween.Register(t);
            return t;
        }

        private static float Lerp(float a, float b, float t)
        {
            return a + (b - a) * t;
        }

        private static Vector3 Lerp(Vector3 a, Vector3 b, float t)
        {
            return new Vector3(Lerp(a.x, b.x, t), Lerp(a.y, b.y, t), Lerp(a.z, b.z, t));
        }

        public static int DOKill(this Component target, bool complete = false)
        {
            return DOTween.Kill(target, complete);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 from = default(Vector3);
            return Make(target, duration, () => from = target.localScale,
                e => target.localScale = Lerp(from, endValue, e));
        }

        public static Tweener DOScaleX(this Transform target, float endValue, float duration)
        {
            float from = 0f;
            return Make(target, duration, () => from = target.localScale.x, e =>
            {
                Vector3 s = target.localScale;
                s.x = Lerp(from, endValue, e);
                target.localScale = s;
            });
        }

        public static Tweener DOScaleY(this Transform target, float endValue, float duration)
        {
            float from = 0f;
            return Make(target, duration, () => from = target.localScale.y, e =>
            {
                Vector3 s = target.localScale;
                s.y = Lerp(from, endValue, e);
                target.localScale = s;
            });
        }

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 from = default(Vector3);
            return Make(target, duration, () => from = target.position,
                e => target.position = Lerp(from, endValue, e));
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 from = default(Vector3);
            return Make(target, duration, () => from = target.localPosition,
                e => target.localPosition = Lerp(from, endValue, e));
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration)
        {
            float from = 0f;
            return Make(target, duration, () => from = target.localPosition.x, e =>
            {
                Vector3 p = target.localPosition;
                p.x = Lerp(from, endValue, e);
                target.localPosition = p;
            });
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            float from = 0f;
            return Make(target, duration, () => from = target.localPosition.y, e =>
            {
                Vector3 p = target.localPosition;
                p.y = Lerp(from, endValue, e);
                target.localPosition = p;
            });
        }

        // Turns to the world rotation given in Euler angles.
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration)
        {
            Quaternion from = Quaternion.identity;
            Quaternion to = Quaternion.Euler(endValue.x, endValue.y, endValue.z);
            return Make(target, duration, () => from = target.rotation,
                e => target.rotation = e >= 1f ? to : Quaternion.Slerp(from, to, e));
        }

        public static Tweener DOFieldOfView(this Camera target, float endValue, float duration)
        {
            float from = 0f;
            return Make(target, duration, () => from = target.fieldOfView,
                e => target.fieldOfView = Lerp(from, endValue, e));
        }

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            float from = 0f;
            return Make(target, duration, () => from = target.alpha,
                e => target.alpha = Lerp(from, endValue, e));
        }

        public static Tweener DOFade(this Image target, float endValue, float duration)
        {
            float from = 0f;
            return Make(target, duration, () => from = target.color.a, e =>
            {
                Color c = target.color;
                c.a = Lerp(from, endValue, e);
                target.color = c;
            });
        }
    }
}
