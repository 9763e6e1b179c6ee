/*
 * Two choices on the leaving-the-game screen, each storing opposite tutorial flags and then either
 * ending the game without a continue or restarting it.
 */
using UnityEngine;

public class LeavingTheGameScreen : MonoBehaviour
{
    #region PublicMethods

    /// <summary>
    /// Hides the screen first, then marks the tutorial as done and not to be replayed, then ends
    /// the round.
    /// </summary>
    public void WelcomeButton()
    {
        gameObject.SetActive(false);
        Singleton<DataManager>.Instance.SaveBool(eDataTypeInt.HasDoneTutorial, true);
        Singleton<DataManager>.Instance.SaveBool(eDataTypeInt.StartWithTutorial, false);
        Singleton<GameManager>.Instance.GameOverNoContinue();
    }

    public void TutorialButton()
    {
        // Clears the done flag and sets start-with-tutorial before the restart, so the restarted
        // game can read them.
        Singleton<DataManager>.Instance.SaveBool(eDataTypeInt.HasDoneTutorial, false);
        Singleton<DataManager>.Instance.SaveBool(eDataTypeInt.StartWithTutorial, true);
        Singleton<GameManager>.Instance.RestartGame();
    }

    #endregion
}
