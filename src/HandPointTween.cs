/*
 * Rocks the object back and forth between its placed rotation and DestRotation while shown. It
 * disables itself instead if social auto-login is on or the avatar hand pointer was already shown.
 */
using UnityEngine;
using DG.Tweening;

public class HandPointTween : MonoBehaviour
{
    public Vector3 DestRotation;
    public float Duration = 1f;

    private Quaternion m_OriginalRotation;

    private void Awake()
    {
        m_OriginalRotation = transform.localRotation;
    }
    private void OnEnable()
    {
        if (DataManager.Instance.IsFacebookSocialAutoLogin)
        {
            gameObject.SetActive(false);
            return;
        }
        if (!DataManager.Instance.IsAvatarHandPointingShown)
        {
            // Restores the start rotation so that each enable begins from the same pose.
            transform.localRotation = m_OriginalRotation;
            transform.DOLocalRotate(DestRotation, Duration).SetLoops(-1, LoopType.Yoyo);
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

    private void OnDisable()
    {
        // Stops the rotation loop, so no tween keeps running on the disabled object.
        transform.DOKill();
    }
}
