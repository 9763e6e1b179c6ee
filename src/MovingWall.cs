/*
 * While enabled, slides the wall mesh along local X between zero and EndXPosition and back,
 * restarting from zero on each enable.
 */
using DG.Tweening;
using UnityEngine;

public class MovingWall : MonoBehaviour
{
    public Transform MeshTransform;
    public float EndXPosition;
    public float AnimationTime;

    void OnEnable()
    {
        MeshTransform.localPosition = Vector3.zero;
        MeshTransform.DOLocalMoveX(EndXPosition, AnimationTime).SetLoops(-1, LoopType.Yoyo).SetId(this).SetEase(Ease.Linear);
    }

    void OnDisable()
    {
        DOTween.Kill(this);
    }
}
