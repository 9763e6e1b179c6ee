using UnityEngine;

public class PlatformEnabler : MonoBehaviour
{
    #region PublicFields

    public bool IOS;
    public bool Android;
    public GameObject[] GameObjects;

    #endregion

    #region PrivateMethods

    /// <summary>
    /// This object and every entry in GameObjects are active exactly when the running platform is
    /// ticked: IOS on iPhone, Android elsewhere.
    /// </summary>
    private void Awake()
    {
        bool isEnabled = Application.platform == RuntimePlatform.IPhonePlayer ? IOS : Android;
        gameObject.SetActive(isEnabled);
        foreach (var platformObject in GameObjects)
        {
            platformObject.SetActive(isEnabled);
        }
    }

    #endregion
}
