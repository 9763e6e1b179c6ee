/*
 * Each public method plays one iOS haptic style through the iOSHapticFeedback instance and then
 * stores that same style in GameManager's HapticFeedback field, so the last style tried becomes
 * the one kept. Awake switches the object off as soon as it first wakes, so these methods are
 * reached only after other code activates it.
 */
using UnityEngine;

public class HapticUI : MonoBehaviour
{
    void Awake()
    {
        // Runs on the first activation, so the object ends up hidden even if it was left active in
        // the scene.
        gameObject.SetActive(false);
    }

    public void HapticLight()
    {
        // The style is played before it is stored, so the tap previews the feedback the player is
        // choosing.
        iOSHapticFeedback.Instance.Trigger(iOSHapticFeedback.iOSFeedbackType.ImpactLight);
        Singleton<GameManager>.Instance.HapticFeedback = iOSHapticFeedback.iOSFeedbackType.ImpactLight;
    }

    public void HapticMedium()
    {
        iOSHapticFeedback.Instance.Trigger(iOSHapticFeedback.iOSFeedbackType.ImpactMedium);
        Singleton<GameManager>.Instance.HapticFeedback = iOSHapticFeedback.iOSFeedbackType.ImpactMedium;
    }

    public void HapticHeavy()
    {
        iOSHapticFeedback.Instance.Trigger(iOSHapticFeedback.iOSFeedbackType.ImpactHeavy);
        Singleton<GameManager>.Instance.HapticFeedback = iOSHapticFeedback.iOSFeedbackType.ImpactHeavy;
    }

    public void HapticSuccess()
    {
        iOSHapticFeedback.Instance.Trigger(iOSHapticFeedback.iOSFeedbackType.Success);
        Singleton<GameManager>.Instance.HapticFeedback = iOSHapticFeedback.iOSFeedbackType.Success;
    }

    public void HapticWarning()
    {
        iOSHapticFeedback.Instance.Trigger(iOSHapticFeedback.iOSFeedbackType.Warning);
        Singleton<GameManager>.Instance.HapticFeedback = iOSHapticFeedback.iOSFeedbackType.Warning;
    }

    public void HapticFail()
    {
        iOSHapticFeedback.Instance.Trigger(iOSHapticFeedback.iOSFeedbackType.Failure);
        Singleton<GameManager>.Instance.HapticFeedback = iOSHapticFeedback.iOSFeedbackType.Failure;
    }
}
