// Stand-in for the DOTween library (DG.Tweening): tweens, sequences and the shortcut methods the scripts
// call, advanced once a frame by the player loop.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate void TweenCallback<in T>(T i_Value);
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T i_Value);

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
        InOutCubic,
        InBack,
        OutBack,
        InOutBack
    }

    public enum LoopType
    {
        Restart,
        Yoyo,
        Incremental
    }

    public enum RotateMode
    {
        Fast,
        FastBeyond360,
        WorldAxisAdd,
        LocalAxisAdd
    }

    public abstract class Tween
    {
        internal object m_Id;
        internal object m_Target;
        internal float m_Delay;
        internal float m_DelayElapsed;
        internal int m_Loops = 1;
        internal LoopType m_LoopType = LoopType.Restart;
        internal Ease m_Ease = Ease.OutQuad;
        internal bool m_Relative;
        internal float m_Duration;
        internal float m_Position;
        internal int m_CompletedLoops;
        internal bool m_Started;
        internal bool m_Active = true;
        internal bool m_Nested;
        internal TweenCallback m_OnStart;
        internal TweenCallback m_OnUpdate;
        internal TweenCallback m_OnStepComplete;
        internal TweenCallback m_OnComplete;

        /// <summary>
        /// Captures the start values when the tween starts, after its delay.
        /// </summary>
        internal abstract void Setup();

        /// <summary>
        /// Sets the tweened value at eased progress i_T of the loop i_Loop.
        /// </summary>
        internal abstract void Apply(float i_T, int i_Loop);

        internal float FullDuration { get { return m_Delay + (m_Loops < 0 ? float.PositiveInfinity : m_Duration * m_Loops); } }

        internal static void Call(TweenCallback i_Callback)
        {
            if (i_Callback == null)
            {
                return;
            }
            try
            {
                i_Callback();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        internal bool IsTargetGone()
        {
            UnityEngine.Object target = m_Target as UnityEngine.Object;
            return !ReferenceEquals(target, null) && target == null;
        }

        internal void Begin()
        {
            m_Started = true;
            if (IsTargetGone())
            {
                m_Active = false;
                return;
            }
            Setup();
            Call(m_OnStart);
        }

        internal void applyAt(float i_Fraction)
        {
            bool backwards = m_LoopType == LoopType.Yoyo && m_CompletedLoops % 2 == 1;
            float t = backwards ? 1f - i_Fraction : i_Fraction;
            Apply(Easing.Evaluate(m_Ease, t), m_CompletedLoops);
        }

        internal void Advance(float i_DeltaTime)
        {
            if (!m_Active)
            {
                return;
            }
            if (IsTargetGone())
            {
                m_Active = false;
                return;
            }
            if (m_DelayElapsed < m_Delay)
            {
                m_DelayElapsed += i_DeltaTime;
                if (m_DelayElapsed < m_Delay)
                {
                    return;
                }
                i_DeltaTime = m_DelayElapsed - m_Delay;
            }
            if (!m_Started)
            {
                Begin();
                if (!m_Active)
                {
                    return;
                }
            }
            m_Position += i_DeltaTime;
            while (m_Active)
            {
                if (m_Duration > 0f && m_Position < m_Duration)
                {
                    applyAt(m_Position / m_Duration);
                    Call(m_OnUpdate);
                    return;
                }
                applyAt(1f);
                Call(m_OnUpdate);
                m_CompletedLoops++;
                Call(m_OnStepComplete);
                if (!m_Active)
                {
                    return;
                }
                if (m_Loops >= 0 && m_CompletedLoops >= m_Loops)
                {
                    m_Active = false;
                    Call(m_OnComplete);
                    return;
                }
                if (m_Duration <= 0f)
                {
                    m_Position = 0f;
                    return;
                }
                m_Position -= m_Duration;
            }
        }

        /// <summary>
        /// Places a nested tween at i_Time from its start, as its sequence plays it.
        /// </summary>
        internal void Goto(float i_Time)
        {
            if (i_Time < 0f)
            {
                return;
            }
            if (!m_Started)
            {
                Begin();
            }
            float total = m_Duration * Math.Max(m_Loops, 1);
            float time = Math.Min(i_Time, total);
            int loop = m_Duration > 0f ? Math.Min((int)(time / m_Duration), Math.Max(m_Loops, 1) - 1) : 0;
            m_CompletedLoops = loop;
            applyAt(m_Duration > 0f ? (time - loop * m_Duration) / m_Duration : 1f);
        }

        public void Kill(bool i_Complete = false)
        {
            if (!m_Active)
            {
                return;
            }
            if (i_Complete)
            {
                Complete();
            }
            m_Active = false;
        }

        public void Complete()
        {
            if (!m_Active)
            {
                return;
            }
            if (!m_Started)
            {
                Begin();
            }
            if (m_Loops >= 0)
            {
                m_CompletedLoops = Math.Max(m_Loops - 1, 0);
                applyAt(1f);
                m_CompletedLoops = m_Loops;
            }
            m_Active = false;
            Call(m_OnComplete);
        }
    }

    public class Tweener : Tween
    {
        internal Action m_Setup;
        internal Action<float, int> m_Apply;

        internal override void Setup()
        {
            if (m_Setup != null)
            {
                m_Setup();
            }
        }

        internal override void Apply(float i_T, int i_Loop) { m_Apply(i_T, i_Loop); }
    }

    public sealed class Sequence : Tween
    {
        private readonly List<KeyValuePair<float, Tween>> m_Children = new List<KeyValuePair<float, Tween>>();

        public Sequence()
        {
            m_Ease = Ease.Linear;
        }

        internal override void Setup()
        {
        }

        internal override void Apply(float i_T, int i_Loop)
        {
            float time = i_T * m_Duration;
            foreach (KeyValuePair<float, Tween> child in m_Children)
            {
                if (child.Value.m_Active)
                {
                    child.Value.Goto(time - child.Key - child.Value.m_Delay);
                }
            }
        }

        public Sequence Insert(float i_AtPosition, Tween i_Tween)
        {
            DOTween.s_Tweens.Remove(i_Tween);
            i_Tween.m_Nested = true;
            m_Children.Add(new KeyValuePair<float, Tween>(i_AtPosition, i_Tween));
            m_Duration = Math.Max(m_Duration, i_AtPosition + i_Tween.FullDuration);
            return this;
        }
    }

    internal static class Easing
    {
        public static float Evaluate(Ease i_Ease, float t)
        {
            const float s = 1.70158f;
            switch (i_Ease)
            {
                case Ease.Linear: return t;
                case Ease.InSine: return 1f - (float)Math.Cos(t * Math.PI / 2);
                case Ease.OutSine: return (float)Math.Sin(t * Math.PI / 2);
                case Ease.InOutSine: return -0.5f * ((float)Math.Cos(Math.PI * t) - 1f);
                case Ease.InQuad: return t * t;
                case Ease.InOutQuad: return t < 0.5f ? 2f * t * t : 1f - 2f * (1f - t) * (1f - t);
                case Ease.InCubic: return t * t * t;
                case Ease.OutCubic: return 1f - (1f - t) * (1f - t) * (1f - t);
                case Ease.InOutCubic: return t < 0.5f ? 4f * t * t * t : 1f - 4f * (1f - t) * (1f - t) * (1f - t);
                case Ease.InBack: return t * t * ((s + 1f) * t - s);
                case Ease.OutBack: t -= 1f; return t * t * ((s + 1f) * t + s) + 1f;
                case Ease.InOutBack: return t < 0.5f ? 0.5f * Evaluate(Ease.InBack, 2f * t) : 0.5f + 0.5f * Evaluate(Ease.OutBack, 2f * t - 1f);
                default: return 1f - (1f - t) * (1f - t);
            }
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> s_Tweens = new List<Tween>();

        static DOTween()
        {
            Engine.OnReset += () => s_Tweens.Clear();
        }

        internal static T Add<T>(T i_Tween) where T : Tween
        {
            s_Tweens.Add(i_Tween);
            return i_Tween;
        }

        /// <summary>
        /// Advances every playing tween; the player loop calls it once a frame.
        /// </summary>
        public static void Update(float i_DeltaTime)
        {
            foreach (Tween tween in s_Tweens.ToArray())
            {
                tween.Advance(i_DeltaTime);
            }
            s_Tweens.RemoveAll(t => !t.m_Active);
        }

        private static bool matches(Tween i_Tween, object i_IdOrTarget)
        {
            return Equals(i_Tween.m_Id, i_IdOrTarget) || (i_Tween.m_Target != null && ReferenceEquals(i_Tween.m_Target, i_IdOrTarget));
        }

        public static int Kill(object i_IdOrTarget, bool i_Complete = false)
        {
            int count = 0;
            foreach (Tween tween in s_Tweens.ToArray())
            {
                if (tween.m_Active && matches(tween, i_IdOrTarget))
                {
                    tween.Kill(i_Complete);
                    count++;
                }
            }
            s_Tweens.RemoveAll(t => !t.m_Active);
            return count;
        }

        public static int KillAll(bool i_Complete = false)
        {
            int count = 0;
            foreach (Tween tween in s_Tweens.ToArray())
            {
                if (tween.m_Active)
                {
                    tween.Kill(i_Complete);
                    count++;
                }
            }
            s_Tweens.Clear();
            return count;
        }

        /// <summary>
        /// i_AlsoCheckIfIsPlaying is ignored in this stub, which has no pausing; in DOTween true
        /// counts only tweens that are playing.
        /// </summary>
        public static bool IsTweening(object i_IdOrTarget, bool i_AlsoCheckIfIsPlaying = false)
        {
            return s_Tweens.Exists(t => t.m_Active && matches(t, i_IdOrTarget));
        }

        public static Sequence Sequence() { return Add(new Sequence()); }

        public static Tweener To(DOSetter<float> i_Setter, float i_StartValue, float i_EndValue, float i_Duration)
        {
            return Add(new Tweener
            {
                m_Duration = i_Duration,
                m_Apply = (t, loop) => i_Setter(i_StartValue + (i_EndValue - i_StartValue) * t)
            });
        }
    }

    public static class DOVirtual
    {
        /// <summary>
        /// i_IgnoreTimeScale is ignored in this stub, so the delay passes at whatever rate
        /// DOTween.Update is given; in DOTween the default true runs the delay on unscaled time.
        /// </summary>
        public static Tween DelayedCall(float i_Delay, TweenCallback i_Callback, bool i_IgnoreTimeScale = true)
        {
            return DOTween.Add(new Tweener { m_Duration = i_Delay, m_Ease = Ease.Linear, m_Apply = (t, loop) => { }, m_OnComplete = i_Callback });
        }

        public static Tween Float(float i_From, float i_To, float i_Duration, TweenCallback<float> i_OnVirtualUpdate)
        {
            return DOTween.Add(new Tweener
            {
                m_Duration = i_Duration,
                m_Apply = (t, loop) => i_OnVirtualUpdate(i_From + (i_To - i_From) * t)
            });
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetId<T>(this T i_Tween, object i_Id) where T : Tween { i_Tween.m_Id = i_Id; return i_Tween; }
        public static T SetTarget<T>(this T i_Tween, object i_Target) where T : Tween { i_Tween.m_Target = i_Target; return i_Tween; }
        public static T SetDelay<T>(this T i_Tween, float i_Delay) where T : Tween { i_Tween.m_Delay = i_Delay; return i_Tween; }
        public static T SetEase<T>(this T i_Tween, Ease i_Ease) where T : Tween { i_Tween.m_Ease = i_Ease; return i_Tween; }
        /// <summary>
        /// This stub only stores the flag and the Tweener from DOTween.To never reads it, while in
        /// DOTween a relative tween treats its end value as an offset added to its start value.
        /// </summary>
        public static T SetRelative<T>(this T i_Tween, bool i_Relative = true) where T : Tween { i_Tween.m_Relative = i_Relative; return i_Tween; }

        public static T SetLoops<T>(this T i_Tween, int i_Loops, LoopType i_LoopType = LoopType.Restart) where T : Tween
        {
            i_Tween.m_Loops = i_Loops == 0 ? 1 : i_Loops;
            i_Tween.m_LoopType = i_LoopType;
            return i_Tween;
        }

        public static T OnStart<T>(this T i_Tween, TweenCallback i_Callback) where T : Tween { i_Tween.m_OnStart = i_Callback; return i_Tween; }
        public static T OnUpdate<T>(this T i_Tween, TweenCallback i_Callback) where T : Tween { i_Tween.m_OnUpdate = i_Callback; return i_Tween; }
        public static T OnStepComplete<T>(this T i_Tween, TweenCallback i_Callback) where T : Tween { i_Tween.m_OnStepComplete = i_Callback; return i_Tween; }
        public static T OnComplete<T>(this T i_Tween, TweenCallback i_Callback) where T : Tween { i_Tween.m_OnComplete = i_Callback; return i_Tween; }
    }
}
