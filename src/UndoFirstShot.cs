/*
 * A slide-in undo button. When input changes to waiting after the tutorial, it slides to its
 * placed x. On any other change it slides 500 units right and then hides its image. It subscribes
 * to input changes on each scene load and unsubscribes on disable. UndoShot clears the input
 * force, returns to waiting for input and logs an analytics event with rounds, diamonds and best
 * strikes.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class UndoFirstShot : MonoBehaviour
{
    public Image Image;
    public float Duration = 1f;
    public Ease EaseIn;
    public Ease EaseOut;

    private Vector3 m_OrgPosition;

    private void Awake()
    {
        if (Image == null)
        {
            // Falls back to the Image on the same object.
            Image = GetComponent<Image>();
        }
        // Hidden from the start. Only Show turns the image on.
        Image.enabled = false;
        // Stored before Hide moves the button, so Show can return to the placed x.
        m_OrgPosition = transform.localPosition;

        // Hide moves the button to 500 units right of its placed position.
        Hide();
    }

    private void OnEnable()
    {
        // The input handler itself is added on each scene load, not here.
        SceneManager.sceneLoaded += OnSceneLoaded;
    }

    private void OnDisable()
    {
        SceneManager.sceneLoaded -= OnSceneLoaded;

        if (InputManager.Instance != null)
        {
            InputManager.Instance.OnInputStateChanged -= onInputStateChanged;
        }
    }

    public virtual void OnSceneLoaded(Scene i_Scene, LoadSceneMode i_LoadSceneMode)
    {
        InputManager.Instance.OnInputStateChanged += onInputStateChanged;
    }

    public void onInputStateChanged(GameInputState i_InputState)
    {
        if (Image != null)
        {
            if (i_InputState == GameInputState.WaitingInput && DataManager.Instance.HasDoneTutorial)
            {
                Show();
            }
            else
            {
                Hide();
            }
        }
    }

    public void Show()
    {
        if (Image != null)
        {
            // Stops any slide in progress so the new one starts from the current x. It also drops
            // Hide's OnComplete, so the image is not switched off after being shown.
            transform.DOKill();
            Image.enabled = true;
            transform.DOLocalMoveX(m_OrgPosition.x, Duration).SetEase(EaseIn);
        }
    }

    public void Hide()
    {
        if (Image != null)
        {
            transform.DOKill();
            // The button rests 500 right of the stored x, while Show returns it to the stored x.
            transform.DOLocalMoveX(m_OrgPosition.x + Vector3.right.x * 500, Duration).SetEase(EaseOut).OnComplete(() => Image.enabled = false) ;
        }
    }

    public void UndoShot()
    {
        // Clears the pending force before input is reopened.
        InputManager.Instance.ForceVector = Vector3.zero;
        GameManager.Instance.CurrentInputState = GameInputState.WaitingInput;

        string l_Message = string.Format("TotalGameRounds: {0} Diamonds: {1} StrikesBest: {2}", DataManager.Instance.TotalGameRounds, DataManager.Instance.Diamonds, DataManager.Instance.StrikesBest);
        // The counts go into the second argument of the Undo-Shot event, and the value is 0.
        GoogleAnalyticsV4.instance.LogEvent("Undo-Shot", l_Message, "None", 0);
    }
}
