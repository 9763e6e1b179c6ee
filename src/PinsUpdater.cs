/*
 * Keeps a label equal to the stored best strikes score. It writes the value on enable and again on
 * every change event.
 */
using UnityEngine;
using UnityEngine.UI;

public class PinsUpdater : MonoBehaviour
{
    #region PublicFields

    public Text Text;

    #endregion

    #region PublicMethods

    private void OnEnable()
    {
        Singleton<DataManager>.Instance.OnStrikesBestScoreValueChanged += onStrikesBestScoreValueChanged;
        // Sets the label at once, because the event only reports later changes.
        onStrikesBestScoreValueChanged(Singleton<DataManager>.Instance.StrikesBest);
    }

    private void OnDisable()
    {
        // The instance can be destroyed first during shutdown, so removal is skipped then.
        if (Singleton<DataManager>.Instance != null)
        {
            Singleton<DataManager>.Instance.OnStrikesBestScoreValueChanged -= onStrikesBestScoreValueChanged;
        }
    }

    #endregion

    #region PrivateMethods

    private void onStrikesBestScoreValueChanged(int i_Value)
    {
        Text.text = i_Value.ToString();
    }

    #endregion
}
