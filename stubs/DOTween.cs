// Stand-in for DOTween (DG.Tweening): the shortcuts and settings the scripts call. Tweens move
// their targets each frame from a component of their own, on scaled time or, with SetUpdate(true),
// on unscaled time; they ease, end on their end value and then call OnComplete.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>
    /// OutQuad is DOTween's default ease.
    /// </summary>
    public enum Ease
    {
        /// <summary>
        /// Only four of DOTween's eases exist in this stub, so code that names any other Ease will
        /// not compile against it.
        /// </summary>
        OutQuad,
        Linear,
        InOutSine,
        OutBack
    }

    /// <summary>
    /// DOTween's Incremental loop type is missing here; only Restart and Yoyo are defined.
    /// </summary>
    public enum LoopType
    {
        Restart,
        Yoyo
    }

    /// <summary>
    /// Unlike DOTween, this stub offers no Kill, Pause, Play or Complete on the tween itself; only
    /// the Component shortcuts DOKill, DOPause and DOPlay reach a running tween.
    /// </summary>
    public class Tweener
    {
        internal object Target;
        internal Func<Vector3> Getter;
        internal Action<Vector3> Setter;
        internal Vector3 Start, End;
        internal float Duration, Delay, Elapsed, Overshoot = 1.70158f;
        internal Ease Ease;
        internal bool Independent, Paused, Begun;
        internal int Loops = 1;
        internal LoopType LoopType;
        internal TweenCallback Completed;

        internal float Eased(float t)
        {
            switch (Ease)
            {
                case Ease.Linear:
                    return t;
                case Ease.InOutSine:
                    return -(float)(Math.Cos(Math.PI * t) - 1) / 2;
                case Ease.OutBack:
                    return 1 + (Overshoot + 1) * (t - 1) * (t - 1) * (t - 1) + Overshoot * (t - 1) * (t - 1);
                default:
                    return t * (2 - t);
            }
        }

        /// <summary>
        /// Moves the target to where it is after the given time; true when it has ended.
        /// </summary>
        internal bool Advance(float time)
        {
            Elapsed += time;
            if (Elapsed < Delay)
            {
                return false;
            }
            if (!Begun)
            {
                Begun = true;
                Start = Getter();
            }
            float played = Duration <= 0 ? float.PositiveInfinity : (Elapsed - Delay) / Duration;
            bool ended = Loops >= 0 && played >= Loops;
            int loop = ended ? Loops - 1 : (int)played;
            float t = ended ? 1 : played - loop;
            if (LoopType == LoopType.Yoyo && loop % 2 == 1)
            {
                t = 1 - t;
            }
            Setter(Vector3.LerpUnclamped(Start, End, t >= 1 ? 1 : t <= 0 ? 0 : Eased(t)));
            return ended;
        }
    }

    /// <summary>
    /// DOTween's own component: the engine updates it each frame.
    /// </summary>
    internal class DOTweenComponent : MonoBehaviour
    {
        static DOTweenComponent _instance;
        internal readonly List<Tweener> Tweens = new List<Tweener>();

        internal static DOTweenComponent Instance => _instance != null ? _instance : _instance = new GameObject("[DOTween]").AddComponent<DOTweenComponent>();

        void Update()
        {
            foreach (var tween in Tweens.ToList())
            {
                if (!tween.Paused && Tweens.Contains(tween) && tween.Advance(tween.Independent ? Time.unscaledDeltaTime : Time.deltaTime))
                {
                    Tweens.Remove(tween);
                    tween.Completed?.Invoke();
                }
            }
        }

        internal static Tweener Add(object target, Func<Vector3> getter, Action<Vector3> setter, Vector3 end, float duration)
        {
            var tween = new Tweener { Target = target, Getter = getter, Setter = setter, End = end, Duration = duration };
            Instance.Tweens.Add(tween);
            return tween;
        }

        internal static List<Tweener> Of(object target)
        {
            return _instance == null ? new List<Tweener>() : _instance.Tweens.Where(t => t.Target == target).ToList();
        }
    }

    public static class ShortcutExtensions
    {
        /// <summary>
        /// The snapping argument is ignored here and in DOMoveX, DOMoveY, DOAnchorPos and
        /// DOAnchorPosY, while DOTween rounds the tweened values to whole numbers when it is true.
        /// </summary>
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return DOTweenComponent.Add(target, () => target.position, v => target.position = v, endValue, duration);
        }

        public static Tweener DOMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return DOTweenComponent.Add(target, () => new Vector3(target.position.x, 0), v => target.position = new Vector3(v.x, target.position.y, target.position.z), new Vector3(endValue, 0), duration);
        }

        public static Tweener DOMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return DOTweenComponent.Add(target, () => new Vector3(0, target.position.y), v => target.position = new Vector3(target.position.x, v.y, target.position.z), new Vector3(0, endValue), duration);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return DOTweenComponent.Add(target, () => target.localScale, v => target.localScale = v, endValue, duration);
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(Vector3.one * endValue, duration);
        }

        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
        {
            return DOTweenComponent.Add(target, () => target.anchoredPosition, v => target.anchoredPosition = v, endValue, duration);
        }

        public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration, bool snapping = false)
        {
            return DOTweenComponent.Add(target, () => new Vector3(0, target.anchoredPosition.y), v => target.anchoredPosition = new Vector2(target.anchoredPosition.x, v.y), new Vector3(0, endValue), duration);
        }

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return DOTweenComponent.Add(target, () => new Vector3(target.alpha, 0), v => target.alpha = v.x, new Vector3(endValue, 0), duration);
        }

        /// <summary>
        /// Removes the target's tweens; with complete, they first jump to their end and call OnComplete.
        /// </summary>
        public static int DOKill(this Component target, bool complete = false)
        {
            var tweens = DOTweenComponent.Of(target);
            foreach (var tween in tweens)
            {
                DOTweenComponent.Instance.Tweens.Remove(tween);
                if (complete)
                {
                    tween.Loops = Math.Max(tween.Loops, 1);
                    tween.Advance(float.PositiveInfinity);
                    tween.Completed?.Invoke();
                }
            }
            return tweens.Count;
        }

        public static int DOPause(this Component target)
        {
            return SetPaused(target, true);
        }

        public static int DOPlay(this Component target)
        {
            return SetPaused(target, false);
        }

        static int SetPaused(Component target, bool paused)
        {
            var tweens = DOTweenComponent.Of(target);
            tweens.ForEach(t => t.Paused = paused);
            return tweens.Count;
        }
    }

    public static class TweenSettingsExtensions
    {
        public static Tweener SetEase(this Tweener tween, Ease ease)
        {
            tween.Ease = ease;
            return tween;
        }

        public static Tweener SetEase(this Tweener tween, Ease ease, float overshoot)
        {
            tween.Overshoot = overshoot;
            return tween.SetEase(ease);
        }

        /// <summary>
        /// Independent of timeScale: the tween runs on unscaled time.
        /// </summary>
        public static Tweener SetUpdate(this Tweener tween, bool isIndependentUpdate)
        {
            tween.Independent = isIndependentUpdate;
            return tween;
        }

        public static Tweener SetDelay(this Tweener tween, float delay)
        {
            tween.Delay = delay;
            return tween;
        }

        /// <summary>
        /// -1 loops forever.
        /// </summary>
        public static Tweener SetLoops(this Tweener tween, int loops, LoopType loopType)
        {
            tween.Loops = loops;
            tween.LoopType = loopType;
            return tween;
        }

        public static Tweener OnComplete(this Tweener tween, TweenCallback action)
        {
            tween.Completed = action;
            return tween;
        }
    }
}
