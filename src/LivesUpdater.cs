/*
 * Displays the lives count and shows the add-lives button only while lives are below the maximum.
 * It refreshes on every lives-change event while enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class LivesUpdater : MonoBehaviour
{
    #region PublicFields

    public Text Text;
    public GameObject AddLivesButton;

    #endregion

    #region PublicMethods

    private void OnEnable()
    {
        Singleton<DataManager>.Instance.OnLivesValueChanged += onLivesValueChanged;
        // Pushes the current value once, because the event only fires on later changes.
        onLivesValueChanged(Singleton<DataManager>.Instance.Lives);
    }

    private void OnDisable()
    {
        if (Singleton<DataManager>.Instance != null)
        {
            Singleton<DataManager>.Instance.OnLivesValueChanged -= onLivesValueChanged;
        }
    }

    #endregion

    #region PrivateMethods

    private void onLivesValueChanged(int i_Value)
    {
        if (Singleton<DataManager>.Instance.UnlimitedLives)
        {
            // With unlimited lives the label shows InitialLives, whatever value the event carries.
            Text.text = Singleton<DataManager>.Instance.InitialLives.ToString();
        }
        else
        {
            Text.text = i_Value.ToString();
        }
        // Uses the event value even with unlimited lives. With MaxLives 5, a value of 5 hides the
        // button and a value of 4 shows it.
        if (i_Value >= Singleton<DataManager>.Instance.MaxLives)
        {
            AddLivesButton.SetActive(false);
        }
        else
        {
            AddLivesButton.SetActive(true);
        }
    }

    #endregion
}
