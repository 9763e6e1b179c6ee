/*
 * Plays the UI click sound whenever the linked button is clicked, using a listener that exists
 * only while this component is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayButtonSound : MonoBehaviour
{
    #region PublicFields

    public Button Button;

    #endregion

    #region PrivateMethods

    /// <summary>
    /// Editor Reset fills the field when the component is added. Awake covers instances where it is
    /// still empty at run time.
    /// </summary>
    private void Reset()
    {
        if (Button == null)
        {
            Button = GetComponent<Button>();
        }
    }

    private void Awake()
    {
        if (Button == null)
        {
            Button = GetComponent<Button>();
        }
    }

    private void OnEnable()
    {
        // Added on enable and removed on disable, so toggling the object never stacks duplicate
        // listeners.
        Button.onClick.AddListener(playSound);
    }

    private void OnDisable()
    {
        Button.onClick.RemoveListener(playSound);
    }

    private void playSound()
    {
        Singleton<SoundManager>.Instance.PlayUIClickSound();
    }

    #endregion
}
