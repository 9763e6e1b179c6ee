/*
 * Makes a button non-interactable once unlock-all is owned, checking when the object is enabled
 * and listening to DataManager's change event while it stays enabled. The code has no path that
 * turns the button back on.
 */
using UnityEngine;
using UnityEngine.UI;

public class IsUnlockAllPurchased : MonoBehaviour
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
        Singleton<DataManager>.Instance.OnIsAllUnlockedValueChanged += onIsAllUnlocked;

        if (Singleton<DataManager>.Instance.IsAllUnlocked && Button != null)
        {
            Button.interactable = false;
        }
    }

    void OnDisable()
    {
        // The unsubscribe is skipped when no DataManager instance exists.
        if ((Singleton<DataManager>.Instance != null))
        {
            Singleton<DataManager>.Instance.OnIsAllUnlockedValueChanged -= onIsAllUnlocked;
        }
    }

    void onIsAllUnlocked(bool i_Value)
    {
        // Only a true value acts, so the button stays locked after it is locked once.
        if (i_Value && Button != null)
        {
            Button.interactable = false;
        }
    }
}
