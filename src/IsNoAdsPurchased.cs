/*
 * Makes a button non-interactable once no-ads is owned, checking when the object is enabled and
 * through DataManager's change event while it stays enabled. The code has no path that turns the
 * button back on.
 */
using UnityEngine;
using UnityEngine.UI;

public class IsNoAdsPurchased : MonoBehaviour
{
    public Button Button;

    void Awake()
    {
        if (Button == null)
        {
            Button = GetComponent<Button>();
        }
    }

    void OnEnable()
    {
        Singleton<DataManager>.Instance.OnNoAdsValueChanged += onNoAdsValueChanged;

        if (Singleton<DataManager>.Instance.IsNoAds && Button != null)
        {
            Button.interactable = false;
        }
    }

    void OnDisable()
    {
        // The unsubscribe runs only when a DataManager instance still exists.
        if ((Singleton<DataManager>.Instance != null))
        {
            Singleton<DataManager>.Instance.OnNoAdsValueChanged -= onNoAdsValueChanged;
        }
    }

    void onNoAdsValueChanged(bool i_Value)
    {
        // Only a true value acts; a false value leaves the button as it is.
        if (i_Value && Button != null)
        {
            Button.interactable = false;
        }
    }
}
