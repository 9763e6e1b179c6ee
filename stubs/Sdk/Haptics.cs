// Stand-in for the iOS haptic feedback plug-in (a device): each trigger is printed.
using UnityEngine;

public class iOSHapticFeedback
{
    public enum iOSFeedbackType
    {
        SelectionChange,
        ImpactLight,
        ImpactMedium,
        ImpactHeavy,
        Success,
        Warning,
        Failure,
        None
    }

    public static readonly iOSHapticFeedback Instance = new iOSHapticFeedback();

    public void Trigger(iOSFeedbackType i_Type) { Engine.Print("[Haptic] " + i_Type); }
}
