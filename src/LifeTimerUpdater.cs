/*
 * Polls the lives timer every frame, shows its text, and shows the watch-video prompt only while
 * that text is non-empty.
 */
using UnityEngine;
using UnityEngine.UI;

public class LifeTimerUpdater : MonoBehaviour
{
    #region PublicFields

    public Text TimerText;
    public GameObject WatchVideoToAddLivesBottom;

    #endregion

    #region PrivateMethods

    private void Update()
    {
        TimerText.text = Singleton<LivesTimer>.Instance.GetTimeString();
        // An empty timer string is read as having no running countdown, so the prompt is hidden.
        if (TimerText.text == string.Empty)
        {
            WatchVideoToAddLivesBottom.SetActive(false);
        }
        else
        {
            WatchVideoToAddLivesBottom.SetActive(true);
        }
    }

    #endregion
}
