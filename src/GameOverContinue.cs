/*
 * Runs a continue countdown from TimerStartValue while the restart button is disabled. Each second
 * the label counts down and pulses, and when the loops finish it triggers game over without
 * continue. Disabling turns the button back on and kills the tweens on the label transform.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class GameOverContinue : MonoBehaviour
{
    public Text CountDownText;
    public Button RestartButton;

    public int TimerStartValue = 5;

    private float m_CountDownTextOriginalSize;
    private float m_CountDown;

    private float m_DummyFloat;

    private void Awake()
    {
        m_CountDownTextOriginalSize = CountDownText.transform.localScale.x;
    }

    private void OnEnable()
    {
        if(RestartButton != null)
        {
            RestartButton.enabled = false;
        }

        m_CountDown = TimerStartValue;
        // Resets the scale in case a pulse was cut off halfway when the object was last disabled.
        CountDownText.transform.localScale = Vector3.one * m_CountDownTextOriginalSize;
        CountDownText.text = m_CountDown.ToString();

        // The dummy tween only gives timing: a callback after each one-second loop and OnComplete
        // after the sixth. Targeting the label transform lets KillCounter stop it together with
        // the pulses.
        DOTween.To(x => m_DummyFloat = x, 0f, 1f, 1f).OnStepComplete(onCountDownUpdate).OnComplete(onCountDownComplete).SetLoops(6).SetTarget(CountDownText.transform).SetId("ContinueCounter");
    }

    private void OnDisable()
    {
        if (RestartButton != null)
        {
            RestartButton.enabled = true;
        }

        KillCounter();
    }

    public void KillCounter()
    {
        // Kills every tween targeting the transform, which includes both the countdown and the
        // scale pulses.
        CountDownText.transform.DOKill();
    }

    private void onCountDownUpdate()
    {
        m_CountDown--;
        CountDownText.text = m_CountDown.ToString();
        // Grows the label to 1.25 times its size and back in 0.5 seconds.
        CountDownText.transform.DOScale(m_CountDownTextOriginalSize * 1.25f, 0.25f).SetLoops(2, LoopType.Yoyo);
    }

    private void onCountDownComplete()
    {
        GameOverNoContinue();
    }

    public void GameOverNoContinue()
    {
        GameManager.Instance.GameOverNoContinue();
    }
}
