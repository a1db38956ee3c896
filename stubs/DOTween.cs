// Stand-in for DOTween (DG.Tweening): only the members the game's scripts call.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    /// <summary>
    /// Runs float, position, scale, rotation, jump and colour tweens from one static list in
    /// DOTween, ticked once at the end of each host frame. A tween's start value is read the first
    /// time it is ticked or completed, so a tween made on a frame first moves on the next one. Each
    /// step turns elapsed time into a fraction, eases it (OutQuad when no ease is set), and passes
    /// it to an apply closure, which writes the value onto its target. Lerp returns the exact end
    /// values at fractions 0 and 1. A tween whose target is destroyed is dropped without running
    /// OnComplete.
    /// </summary>
    public enum Ease
    {
        Unset,
        Linear,
        OutSine,
        OutQuad,
        OutBack
    }

    public enum LoopType
    {
        Restart,
        Yoyo
    }

    public delegate void TweenCallback();
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    /// <summary>
    /// One running tween. It starts on the frame after it is made (or after its delay), reads its
    /// start value then, and ends exactly at its end value.
    /// </summary>
    public class Tween
    {
        const float DefaultOvershoot = 1.70158f;
        /// <summary>Frame times are summed floats, so a time this close counts as reached.</summary>
        const float Epsilon = 1e-4f;

        readonly UnityEngine.Object target;
        readonly bool hasTarget;
        readonly Func<Action<float>> startup;
        readonly float duration;
        Action<float> apply;
        Ease ease = Ease.OutQuad;
        float overshoot = DefaultOvershoot;
        int loops = 1;
        LoopType loopType = LoopType.Restart;
        float delay;
        bool unscaled;
        TweenCallback onComplete;
        float delayElapsed;
        float elapsed;
        int completedLoops;
        internal int bornFrame;
        internal bool active = true;

        internal Tween(UnityEngine.Object target, float duration, Func<Action<float>> startup)
        {
            this.target = target;
            hasTarget = !ReferenceEquals(target, null);
            this.duration = duration;
            this.startup = startup;
        }

        public Tween SetEase(Ease ease)
        {
            this.ease = ease == Ease.Unset ? Ease.OutQuad : ease;
            return this;
        }

        public Tween SetEase(Ease ease, float overshoot)
        {
            SetEase(ease);
            this.overshoot = overshoot;
            return this;
        }

        /// <summary>-1 loops forever.</summary>
        public Tween SetLoops(int loops, LoopType loopType = LoopType.Restart)
        {
            this.loops = loops == 0 ? 1 : loops;
            this.loopType = loopType;
            return this;
        }

        public Tween SetDelay(float delay)
        {
            this.delay = delay;
            return this;
        }

        /// <summary>true runs the tween on unscaled time, so timeScale does not slow it.</summary>
        public Tween SetUpdate(bool isIndependentUpdate)
        {
            unscaled = isIndependentUpdate;
            return this;
        }

        public Tween OnComplete(TweenCallback action)
        {
            onComplete = action;
            return this;
        }

        /// <summary>
        /// Jumps to the end value, runs OnComplete once and kills the tween. Ignored for a killed
        /// tween and for an infinite loop.
        /// </summary>
        public void Complete()
        {
            if (!active || loops < 0)
            {
                return;
            }
            if (TargetDestroyed())
            {
                active = false;
                return;
            }
            EnsureStarted();
            bool atStart = loopType == LoopType.Yoyo && loops % 2 == 0;
            apply(atStart ? 0f : 1f);
            Finish();
        }

        bool TargetDestroyed()
        {
            return hasTarget && target == null;
        }

        void EnsureStarted()
        {
            if (apply == null)
            {
                apply = startup();
            }
        }

        void Finish()
        {
            active = false;
            if (onComplete != null)
            {
                onComplete();
            }
        }

        internal void Tick()
        {
            if (TargetDestroyed())
            {
                active = false;
                return;
            }
            float dt = unscaled ? Time.unscaledDeltaTime : Time.deltaTime;
            if (delayElapsed < delay)
            {
                delayElapsed += dt;
                if (delayElapsed < delay)
                {
                    return;
                }
                dt = delayElapsed - delay;
            }
            EnsureStarted();
            elapsed += dt;
            while (elapsed + Epsilon >= duration)
            {
                elapsed -= duration;
                completedLoops++;
                if (loops >= 0 && completedLoops >= loops)
                {
                    apply(IsBackward(completedLoops - 1) ? 0f : 1f);
                    Finish();
                    return;
                }
                if (duration <= 0f)
                {
                    elapsed = 0f;
                    break;
                }
            }
            float t = duration <= 0f ? 1f : Math.Max(0f, elapsed / duration);
            apply(Evaluate(IsBackward(completedLoops) ? 1f - t : t));
        }

        bool IsBackward(int loopIndex)
        {
            return loopType == LoopType.Yoyo && loopIndex % 2 == 1;
        }

        float Evaluate(float t)
        {
            switch (ease)
            {
                case Ease.Linear:
                    return t;
                case Ease.OutSine:
                    return (float)Math.Sin(t * Math.PI / 2);
                case Ease.OutBack:
                    t -= 1f;
                    return t * t * ((overshoot + 1f) * t + overshoot) + 1f;
                default:
                    return t * (2f - t);
            }
        }
    }

    public static class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();
        static bool hooked;

        /// <summary>
        /// Init takes no settings and returns nothing here, unlike DOTween, whose Init takes
        /// optional settings and returns an object for setting more. It only hooks the frame-end
        /// tick, which Add also does.
        /// </summary>
        public static void Init()
        {
            Hook();
        }

        public static Tween To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return Add(null, duration, () =>
            {
                float from = getter();
                return t => setter(Lerp(from, endValue, t));
            });
        }

        public static Tween To(DOSetter<float> setter, float startValue, float endValue, float duration)
        {
            return Add(null, duration, () => t => setter(Lerp(startValue, endValue, t)));
        }

        /// <summary>Kills every tween without completing it (for a host starting afresh).</summary>
        public static void KillAll()
        {
            // KillAll takes no argument and returns nothing in this stub, unlike DOTween, whose
            // KillAll can complete the tweens first and returns how many it killed.
            foreach (Tween tween in tweens)
            {
                tween.active = false;
            }
            tweens.Clear();
        }

        internal static Tween Add(UnityEngine.Object target, float duration, Func<Action<float>> startup)
        {
            Hook();
            Tween tween = new Tween(target, duration, startup);
            tween.bornFrame = Time.frameCount;
            tweens.Add(tween);
            return tween;
        }

        /// <summary>Returns b exactly at t = 1 and a exactly at t = 0.</summary>
        internal static float Lerp(float a, float b, float t)
        {
            if (t == 1f)
            {
                return b;
            }
            if (t == 0f)
            {
                return a;
            }
            return a + (b - a) * t;
        }

        internal static Vector3 Lerp(Vector3 a, Vector3 b, float t)
        {
            return new Vector3(Lerp(a.x, b.x, t), Lerp(a.y, b.y, t), Lerp(a.z, b.z, t));
        }

        static void Hook()
        {
            if (!hooked)
            {
                hooked = true;
                Host.FrameEnd += OnFrameEnd;
            }
        }

        static void OnFrameEnd()
        {
            // Tweens made this frame (or by a callback below) start on the next frame. A tween that
            // throws is reported and killed, as DOTween's safe mode does, and the others go on.
            foreach (Tween tween in tweens.ToArray())
            {
                if (tween.active && tween.bornFrame != Time.frameCount)
                {
                    try
                    {
                        tween.Tick();
                    }
                    catch (Exception ex)
                    {
                        tween.active = false;
                        Host.Report(ex);
                    }
                }
            }
            tweens.RemoveAll(t => !t.active);
        }
    }

    public static class ShortcutExtensions
    {
        public static Tween DOAnchorPosX(this RectTransform target, float endValue, float duration, bool snapping = false)
        {
            return DOTween.Add(target, duration, () =>
            {
                float from = target.anchoredPosition.x;
                return t =>
                {
                    float x = DOTween.Lerp(from, endValue, t);
                    target.anchoredPosition = new Vector2(snapping ? (float)Math.Round(x) : x, target.anchoredPosition.y);
                };
            });
        }

        public static Tween DOAnchorPosY(this RectTransform target, float endValue, float duration, bool snapping = false)
        {
            return DOTween.Add(target, duration, () =>
            {
                float from = target.anchoredPosition.y;
                return t =>
                {
                    float y = DOTween.Lerp(from, endValue, t);
                    target.anchoredPosition = new Vector2(target.anchoredPosition.x, snapping ? (float)Math.Round(y) : y);
                };
            });
        }

        public static Tween DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tween DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.Add(target, duration, () =>
            {
                Vector3 from = target.localScale;
                return t => target.localScale = DOTween.Lerp(from, endValue, t);
            });
        }

        /// <summary>
        /// DOMoveY has no snapping argument here, unlike DOTween's, which can round the value to
        /// whole numbers.
        /// </summary>
        public static Tween DOMoveY(this Transform target, float endValue, float duration)
        {
            return DOTween.Add(target, duration, () =>
            {
                float from = target.position.y;
                return t =>
                {
                    Vector3 p = target.position;
                    target.position = new Vector3(p.x, DOTween.Lerp(from, endValue, t), p.z);
                };
            });
        }

        /// <summary>Turns by the shortest way on each axis to the given euler angles.</summary>
        public static Tween DORotate(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.Add(target, duration, () =>
            {
                Vector3 from = target.rotation.eulerAngles;
                Vector3 to = new Vector3(from.x + DeltaAngle(from.x, endValue.x), from.y + DeltaAngle(from.y, endValue.y), from.z + DeltaAngle(from.z, endValue.z));
                return t => target.rotation = Quaternion.Euler(t == 1f ? endValue : DOTween.Lerp(from, to, t));
            });
        }

        /// <summary>
        /// Moves straight to endValue while rising and falling numJumps times, each jump jumpPower
        /// high; the ease applies to the whole move.
        /// </summary>
        public static Tween DOJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration)
        {
            return DOTween.Add(target, duration, () =>
            {
                Vector3 from = target.position;
                int jumps = Math.Max(1, numJumps);
                return t =>
                {
                    Vector3 p = DOTween.Lerp(from, endValue, t);
                    float phase = t * jumps - (float)Math.Floor(t * jumps);
                    if (t > 0f && t < 1f)
                    {
                        p.y += jumpPower * 4f * phase * (1f - phase);
                    }
                    target.position = p;
                };
            });
        }

        public static Tween DOColor(this Graphic target, Color endValue, float duration)
        {
            return DOTween.Add(target, duration, () =>
            {
                Color from = target.color;
                return t => target.color = new Color(DOTween.Lerp(from.r, endValue.r, t), DOTween.Lerp(from.g, endValue.g, t), DOTween.Lerp(from.b, endValue.b, t), DOTween.Lerp(from.a, endValue.a, t));
            });
        }

        public static Tween DOFade(this Graphic target, float endValue, float duration)
        {
            return DOTween.Add(target, duration, () =>
            {
                float from = target.color.a;
                return t =>
                {
                    Color c = target.color;
                    target.color = new Color(c.r, c.g, c.b, DOTween.Lerp(from, endValue, t));
                };
            });
        }

        static float DeltaAngle(float current, float target)
        {
            float delta = (target - current) % 360f;
            if (delta > 180f)
            {
                delta -= 360f;
            }
            else if (delta < -180f)
            {
                delta += 360f;
            }
            return delta;
        }
    }
}
