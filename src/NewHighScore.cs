/*
 * While enabled, reacts to a new best score by playing confetti and a sound and by showing every
 * assigned text with a fixed message.
 */
using UnityEngine;
using UnityEngine.UI;

public class NewHighScore : MonoBehaviour
{
    #region PublicFields

    public Text[] Texts;
    public ParticleSystem Confetti;
    #endregion

    #region PublicMethods

    private void OnEnable()
    {
        // Subscribed only while enabled, so a high score reached while this object is inactive is
        // not shown.
        Singleton<DataManager>.Instance.OnStrikesBestHighScore += onStrikesBestHighScore;
    }

    private void OnDisable()
    {
        if (Singleton<DataManager>.Instance != null)
        {
            Singleton<DataManager>.Instance.OnStrikesBestHighScore -= onStrikesBestHighScore;
        }
    }

    #endregion

    #region PrivateMethods

    /// <summary>
    /// The score value appears only in the log. Null entries in Texts are skipped, so gaps in the
    /// array are allowed.
    /// </summary>
    private void onStrikesBestHighScore(int i_HighScore)
    {
        Confetti.Play();
        foreach (var text in Texts)
        {
            if (text != null)
            {
                text.gameObject.SetActive(true);
                text.text = "New Highscore!";
            }
        }
        Debug.LogError(string.Format("New HighScore: {0}", i_HighScore));
        Singleton<SoundManager>.Instance.PlayHighScoreSound();
    }

    #endregion
}
