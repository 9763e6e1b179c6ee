// Stand-in for DOTween's shortcut methods on Transform, RectTransform, Text, Image, CanvasGroup and
// Material.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class Shortcuts
    {
        internal static Tweener Make<T>(DOGetter<T> i_Getter, DOSetter<T> i_Setter, T i_End, float i_Duration, object i_Target, Func<T, T, float, T> i_LerpUnclamped, Func<T, T, T> i_Add, Func<T, T, T> i_Diff)
        {
            T start = default(T);
            T end = i_End;
            Tweener tweener = new Tweener { m_Duration = i_Duration, m_Target = i_Target };
            tweener.m_Setup = () =>
            {
                start = i_Getter();
                end = tweener.m_Relative ? i_Add(start, i_End) : i_End;
            };
            tweener.m_Apply = (t, loop) =>
            {
                if (tweener.m_LoopType == LoopType.Incremental)
                {
                    i_Setter(i_LerpUnclamped(start, end, loop + t));
                }
                else
                {
                    i_Setter(i_LerpUnclamped(start, end, t));
                }
            };
            return DOTween.Add(tweener);
        }

        private static Tweener vector(DOGetter<Vector3> i_Getter, DOSetter<Vector3> i_Setter, Vector3 i_End, float i_Duration, object i_Target)
        {
            return Make(i_Getter, i_Setter, i_End, i_Duration, i_Target, Vector3.LerpUnclamped, (a, b) => a + b, (a, b) => b - a);
        }

        private static Tweener scalar(DOGetter<float> i_Getter, DOSetter<float> i_Setter, float i_End, float i_Duration, object i_Target)
        {
            return Make(i_Getter, i_Setter, i_End, i_Duration, i_Target, (a, b, t) => a + (b - a) * t, (a, b) => a + b, (a, b) => b - a);
        }

        private static Tweener color(DOGetter<Color> i_Getter, DOSetter<Color> i_Setter, Color i_End, float i_Duration, object i_Target)
        {
            return Make(i_Getter, i_Setter, i_End, i_Duration, i_Target,
                (a, b, t) => new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t),
                (a, b) => new Color(a.r + b.r, a.g + b.g, a.b + b.b, a.a + b.a), (a, b) => b);
        }

        #region Transform

        /// <summary>
        /// The i_Snapping argument is ignored by this and the other move shortcuts here, whereas
        /// DOTween rounds the tweened values to whole numbers when it is true.
        /// </summary>
        public static Tweener DOMove(this Transform i_Transform, Vector3 i_End, float i_Duration, bool i_Snapping = false)
        {
            return vector(() => i_Transform.position, v => i_Transform.position = v, i_End, i_Duration, i_Transform);
        }

        public static Tweener DOLocalMove(this Transform i_Transform, Vector3 i_End, float i_Duration, bool i_Snapping = false)
        {
            return vector(() => i_Transform.localPosition, v => i_Transform.localPosition = v, i_End, i_Duration, i_Transform);
        }

        public static Tweener DOLocalMoveX(this Transform i_Transform, float i_End, float i_Duration, bool i_Snapping = false)
        {
            return scalar(() => i_Transform.localPosition.x, x => i_Transform.localPosition = i_Transform.localPosition.With(0, x), i_End, i_Duration, i_Transform);
        }

        public static Tweener DOLocalMoveY(this Transform i_Transform, float i_End, float i_Duration, bool i_Snapping = false)
        {
            return scalar(() => i_Transform.localPosition.y, y => i_Transform.localPosition = i_Transform.localPosition.With(1, y), i_End, i_Duration, i_Transform);
        }

        public static Tweener DOScale(this Transform i_Transform, Vector3 i_End, float i_Duration)
        {
            return vector(() => i_Transform.localScale, v => i_Transform.localScale = v, i_End, i_Duration, i_Transform);
        }

        public static Tweener DOScale(this Transform i_Transform, float i_End, float i_Duration)
        {
            return DOScale(i_Transform, Vector3.one * i_End, i_Duration);
        }

        public static Tweener DORotate(this Transform i_Transform, Vector3 i_End, float i_Duration, RotateMode i_Mode = RotateMode.Fast)
        {
            return rotate(() => i_Transform.rotation, q => i_Transform.rotation = q, i_End, i_Duration, i_Mode, i_Transform);
        }

        public static Tweener DOLocalRotate(this Transform i_Transform, Vector3 i_End, float i_Duration, RotateMode i_Mode = RotateMode.Fast)
        {
            return rotate(() => i_Transform.localRotation, q => i_Transform.localRotation = q, i_End, i_Duration, i_Mode, i_Transform);
        }

        /// <summary>
        /// The axis-add modes turn by the given angles from where the tween starts; the others turn to
        /// the given angles, each axis the short way.
        /// </summary>
        private static Tweener rotate(Func<Quaternion> i_Getter, Action<Quaternion> i_Setter, Vector3 i_End, float i_Duration, RotateMode i_Mode, object i_Target)
        {
            Quaternion start = Quaternion.identity;
            Vector3 startEuler = Vector3.zero;
            Vector3 delta = Vector3.zero;
            Tweener tweener = new Tweener { m_Duration = i_Duration, m_Target = i_Target };
            bool add = i_Mode == RotateMode.LocalAxisAdd || i_Mode == RotateMode.WorldAxisAdd;
            tweener.m_Setup = () =>
            {
                start = i_Getter();
                startEuler = start.eulerAngles;
                if (add || tweener.m_Relative)
                {
                    delta = i_End;
                }
                else
                {
                    delta = new Vector3(shortest(startEuler.x, i_End.x), shortest(startEuler.y, i_End.y), shortest(startEuler.z, i_End.z));
                }
            };
            tweener.m_Apply = (t, loop) =>
            {
                float amount = tweener.m_LoopType == LoopType.Incremental ? loop + t : t;
                if (add)
                {
                    Quaternion turn = Quaternion.Euler(delta * amount);
                    i_Setter(i_Mode == RotateMode.LocalAxisAdd ? start * turn : turn * start);
                }
                else
                {
                    i_Setter(Quaternion.Euler(startEuler + delta * amount));
                }
            };
            return DOTween.Add(tweener);
        }

        private static float shortest(float i_From, float i_To)
        {
            float d = Mathf.Repeat(i_To - i_From, 360f);
            return d > 180f ? d - 360f : d;
        }

        /// <summary>
        /// i_Vibrato and i_Randomness are ignored here, and a fresh random direction is drawn on
        /// every update, whereas DOTween uses both to shape the shake.
        /// </summary>
        public static Tweener DOShakePosition(this Transform i_Transform, float i_Duration, float i_Strength = 1f, int i_Vibrato = 10, float i_Randomness = 90f)
        {
            Vector3 start = Vector3.zero;
            Tweener tweener = new Tweener { m_Duration = i_Duration, m_Target = i_Transform, m_Ease = Ease.Linear };
            tweener.m_Setup = () => start = i_Transform.localPosition;
            tweener.m_Apply = (t, loop) =>
            {
                if (t >= 1f)
                {
                    i_Transform.localPosition = start;
                    return;
                }
                float angle = UnityEngine.Random.Range(0f, 2f * Mathf.PI);
                float size = i_Strength * (1f - t);
                i_Transform.localPosition = start + new Vector3(Mathf.Cos(angle), Mathf.Sin(angle), 0f) * size;
            };
            return DOTween.Add(tweener);
        }

        public static int DOKill(this Component i_Target, bool i_Complete = false) { return DOTween.Kill(i_Target, i_Complete); }

        private static Vector3 With(this Vector3 i_Vector, int i_Axis, float i_Value)
        {
            i_Vector[i_Axis] = i_Value;
            return i_Vector;
        }

        #endregion

        #region UI and materials

        public static Tweener DOFade(this Graphic i_Graphic, float i_End, float i_Duration)
        {
            return scalar(() => i_Graphic.color.a, a => i_Graphic.color = new Color(i_Graphic.color.r, i_Graphic.color.g, i_Graphic.color.b, a), i_End, i_Duration, i_Graphic);
        }

        public static Tweener DOColor(this Graphic i_Graphic, Color i_End, float i_Duration)
        {
            return color(() => i_Graphic.color, c => i_Graphic.color = c, i_End, i_Duration, i_Graphic);
        }

        public static Tweener DOFade(this CanvasGroup i_Group, float i_End, float i_Duration)
        {
            return scalar(() => i_Group.alpha, a => i_Group.alpha = a, i_End, i_Duration, i_Group);
        }

        public static Tweener DOFade(this Material i_Material, float i_End, float i_Duration)
        {
            return scalar(() => i_Material.color.a, a => i_Material.color = new Color(i_Material.color.r, i_Material.color.g, i_Material.color.b, a), i_End, i_Duration, i_Material);
        }

        #endregion
    }
}
