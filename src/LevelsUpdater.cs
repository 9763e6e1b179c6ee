/*
 * Shows the current strike count and animates each change. A strike event shakes the text for 1.5
 * s. When the shake ends, the new number is written, the text pulses in scale and particles burst.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class LevelsUpdater : Singleton<LevelsUpdater>
{
    #region PublicFields

    public Text Text;
    public ParticleSystem ParticleSystem;

    [Header("Anim")]
    public float Strength = 30;
    public int Vibrato = 20;
    public float Randomness = 90;
    public float Scale = 1.5f;
    public float ScaleTime = 0.35f;

    #endregion

    #region PublicMethods

    /// <summary>
    /// Calls the base singleton handler first, then listens for strike changes only while enabled.
    /// </summary>
    public override void OnEnable()
    {
        base.OnEnable();
        Singleton<DataManager>.Instance.OnStrikesValueChanged += onStrikesValueChanged;
    }

    public override void OnDisable()
    {
        base.OnDisable();
        // The instance may already be gone during shutdown, so unsubscribing is skipped then.
        if (Singleton<DataManager>.Instance != null)
        {
            Singleton<DataManager>.Instance.OnStrikesValueChanged -= onStrikesValueChanged;
        }
    }

    private void OnDestroy()
    {
        // A pending value update must not reach the destroyed text.
        DOTween.Kill(this);
    }

    #endregion

    #region PrivateMethods

    private void onStrikesValueChanged(int i_Value)
    {
        Text.rectTransform.DOShakePosition(1.5f, Strength, Vibrato, Randomness);

        // The delay matches the 1.5 s shake, so the number changes only when the shake stops.
        // SetId(this) lets OnDestroy cancel it.
        DOVirtual.DelayedCall(1.5f, () =>
        {
            Text.text = i_Value.ToString();
            // The target is this object's scale, not the text's. With Scale 1.5 and ScaleTime
            // 0.35, the text grows to 1.5 times that scale in 0.35 s, then yoyos back.
            Text.transform.DOScale(transform.localScale * Scale, ScaleTime).SetLoops(2, LoopType.Yoyo);
            ParticleSystem.Emit(30);
        }).SetId(this);
    }

    #endregion
}
