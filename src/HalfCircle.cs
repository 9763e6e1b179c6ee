/*
 * While enabled, spins this object a full turn about local Y every AnimationTime seconds; the
 * tween is killed on disable.
 */
using DG.Tweening;
using UnityEngine;

public class HalfCircle : MonoBehaviour
{
    public float AnimationTime;
    public Ease Ease = Ease.Linear;

    void OnEnable()
    {
        transform.DOLocalRotate(Vector3.up * 360, AnimationTime, RotateMode.LocalAxisAdd).SetLoops(-1, LoopType.Restart).SetId(this).SetEase(Ease);
    }

    void OnDisable()
    {
        DOTween.Kill(this);
    }
}
