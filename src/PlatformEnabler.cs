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
    /// This object and every entry in GameObjects are active exactly when Android is ticked.
    /// </summary>
    private void Awake()
    {
        gameObject.SetActive(Android);
        foreach (var gameObject in GameObjects)
        {
            gameObject.SetActive(Android);
        }
    }

    #endregion
}
