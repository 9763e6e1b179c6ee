/*
 * Pops a panel in by growing it from 0.8 to full scale while fading it in, and closes it by
 * shrinking and fading before it deactivates itself.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class TweenGrowShrink : MonoBehaviour
{
    #region PublicFields

    public CanvasGroup CanvasGroup;
    public bool OverrideDuration;
    public float DurationIn = 0.45f;
    public float DurationOut = 0.4f;

    /// <summary>
    /// These are used unless OverrideDuration is set, which copies the public values in when the
    /// panel opens or closes.
    /// </summary>
    private float m_DurationIn = 0.45f;
    private float m_DurationOut = 0.4f;
    private Ease m_EaseIn = Ease.OutBack;
    private Ease m_EaseOut = Ease.OutQuad;

    #endregion

    #region PrivateMethods

    private void Awake()
    {
        if (CanvasGroup == null)
        {
            CanvasGroup = gameObject.AddComponent<CanvasGroup>();
        }
        // Starts at zero scale. The first OnEnable then snaps it to 0.8 before growing.
        transform.localScale = Vector3.zero;
    }

    private void OnEnable()
    {
        if (OverrideDuration)
        {
            m_DurationIn = DurationIn;
        }

        CanvasGroup.alpha = 0;
        // Stops running tweens on this transform, so reopening mid-close does not let the close
        // callback deactivate the panel.
        transform.DOKill();
        transform.localScale = Vector3.one * 0.8f;
        transform.DOScale(1f, m_DurationIn).SetEase(m_EaseIn).SetId(4);
        // The fade lasts 80% of the scale time, so with 0.45 s it is fully visible after 0.36 s.
        CanvasGroup.DOFade(1, m_DurationIn * 0.8f);
    }

    public void Close()
    {
        if (OverrideDuration)
        {
            m_DurationOut = DurationOut;
        }

        // Snaps the scale to 1 at once, so closing always starts from full size.
        transform.DOScale(1f, 0f);
        // Deactivation happens when the scale tween ends, 0.4 s by default, after the fade, which
        // takes 0.32 s.
        transform.DOScale(Vector3.one * 0.8f, m_DurationOut).SetEase(m_EaseOut).OnComplete(() => gameObject.SetActive(false));
        CanvasGroup.DOFade(0, m_DurationOut * 0.8f);
    }

    /// <summary>
    /// Like Close, but disables the given button while closing so it cannot be pressed again.
    /// </summary>
    public void CloseDisabled(Button i_Button)
    {
        if (i_Button != null)
        {
            i_Button.enabled = false;
        }

        if (OverrideDuration)
        {
            m_DurationOut = DurationOut;
        }

        transform.DOScale(1f, 0f);
        transform.DOScale(Vector3.one * 0.8f, m_DurationOut).SetEase(m_EaseOut).OnComplete(() => gameObject.SetActive(false));
        // The button is re-enabled when the fade ends, slightly before the panel deactivates.
        CanvasGroup.DOFade(0, m_DurationOut * 0.8f).OnComplete(() =>
        {
            if (i_Button != null)
            {
                i_Button.enabled = true;
            }
        });
    }
    #endregion
}
