using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows collected diamonds and, while a reward video is ready, offers one extra gift screen once
/// until the scene reloads.
/// </summary>
public class GiftSummaryUpdater : MonoBehaviour
{
    public Text DiamondsValue;

    private int m_OneMoreGiftCounter;

    private void OnEnable()
    {
        DataManager.Instance.WasGiftCollected = true;
        DiamondsValue.text = string.Format("{0}", DataManager.Instance.CurrentDiamonds);
    }

    public void CloseScreen()
    {
        // Counter is never reset, so the extra offer shows at most once for this component's life.
        if(AdsMediationManager.Instance.IsRewardVideoLoaded() && m_OneMoreGiftCounter == 0)
        {
            m_OneMoreGiftCounter++;
            GUIManager.Instance.ShowScreen(GUIManager.Instance.Screens.GiftOneMore, false);
        }
        else
        {
            GameManager.Instance.RestartGame();
        }
    }
}
