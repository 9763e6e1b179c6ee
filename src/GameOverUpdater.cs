/*
 * Fills the game-over labels with this run's diamonds and strikes and the saved best strikes, and
 * keeps the restart button disabled while shown.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameOverUpdater : MonoBehaviour
{
    public Text CurrentDiamonds;
    public Text CurrentStrikes;
    public Text BestStrikes;

    public Button RestartButton;

    private void OnEnable()
    {
        if (RestartButton != null)
        {
            RestartButton.enabled = false;
        }

        CurrentDiamonds.text = DataManager.Instance.CurrentDiamonds.ToString();
        CurrentStrikes.text = DataManager.Instance.CurrentStrikes.ToString();
        // Shows 0 when no best score has been saved.
        BestStrikes.text = DataManager.Instance.GetInt(eDataTypeInt.StrikesBest, 0).ToString();
    }

    private void OnDisable()
    {
        if (RestartButton != null)
        {
            RestartButton.enabled = true;
        }
    }

}
