/*
 * On enable, fades each renderer's material in and back out one after another, each starting
 * Duration after the previous one, and loops forever until disabled.
 */
using UnityEngine;
using DG.Tweening;

public class DotsTrajectoryBolding : MonoBehaviour
{
    public MeshRenderer[] Renderers;
    public float Duration = 0.2f;

    private void OnEnable()
    {
        Sequence l_Sequence = DOTween.Sequence().SetTarget(this).SetLoops(-1);

        float l_DelayValue = 0f;
        foreach(var l_Renderer in Renderers)
        {
            // With Duration 0.2, the third dot starts at 0.4 and is back by 0.8.
            l_Sequence.Insert(l_DelayValue, l_Renderer.material.DOFade(1, Duration).SetLoops(2, LoopType.Yoyo));
            l_DelayValue += Duration;
        }

    }

    private void OnDisable()
    {
        DOTween.Kill(this, true);
    }
}
