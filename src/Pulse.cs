/*
 * On each enable, starts a DOTween yoyo scale tween toward ScaleMultiplier times the current
 * scale, and can deactivate the object when the tween completes.
 */
using DG.Tweening;
using UnityEngine;

public class Pulse : MonoBehaviour
{
    public bool DisableOnCompletion;
    public float ScaleMultiplier = 1.25f;
    public float TimeToMaxSize = 2.0f;
    /// <summary>
    /// A value of -1 loops forever, so OnComplete never fires and DisableOnCompletion then has no
    /// effect.
    /// </summary>
    public int Loops = -1;
    public Ease EaseMode = Ease.Linear;

#region Life Cycle
	void OnEnable ()
    {
        transform.DOScale(transform.localScale * ScaleMultiplier, TimeToMaxSize).SetEase(EaseMode).SetLoops(Loops, LoopType.Yoyo).OnComplete(delegate () 
        {
            if (DisableOnCompletion)
            {
                gameObject.SetActive(false);
            }
        });
	}
#endregion
}
