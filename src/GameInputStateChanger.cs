using UnityEngine;

/// <summary>
/// Pauses game input while this object is enabled and returns it to waiting for input when
/// disabled.
/// </summary>
public class GameInputStateChanger : MonoBehaviour
{
    private void OnEnable()
    {
        GameManager.Instance.CurrentInputState = GameInputState.Paused;
    }

    private void OnDisable()
    {
        if(GameManager.Instance != null)
        {
            GameManager.Instance.CurrentInputState = GameInputState.WaitingInput;
        }
    }

}
