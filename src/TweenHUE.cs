/*
 * Loops an outline's hue back and forth over the full colour wheel, while keeping the saturation
 * and brightness it had when enabled.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class TweenHUE : MonoBehaviour
{
    #region PublicFields

    public Outline Outline;
    public float Duration = 2f;

    #endregion

    #region PublicMethods

    private void OnEnable()
    {
        if (Outline != null)
        {
            float h, s, v;
            Color.RGBToHSV(Outline.effectColor, out h, out s, out v);
            // The hue found by RGBToHSV is discarded and the sweep always starts at 0. Dividing by
            // 359 maps the 0–359 range to the 0–1 hue that HSVToRGB expects.
            DOVirtual.Float(0f, 359f, Duration, (float i_H) => { Outline.effectColor = Color.HSVToRGB(i_H / 359f, s, v); })
            .SetLoops(-1, LoopType.Yoyo).SetTarget(transform);
        }
    }

    private void OnDisable()
    {
        DOTween.Kill(transform);
    }
    #endregion
}
