using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// The full-screen touch area and its event trigger, as the scene wires them: a press and a release
/// reach the listeners unless one of the blocking screens in front of it is open.
/// </summary>
public class TouchArea : MonoBehaviour
{
    public GameObject[] Blockers = new GameObject[0];
    public UnityEvent OnPointerDown = new UnityEvent();
    public UnityEvent OnPointerUp = new UnityEvent();

    private bool m_IsPressed;

    public bool IsBlocked
    {
        get
        {
            foreach (GameObject blocker in Blockers)
            {
                if (blocker != null && blocker.activeInHierarchy)
                {
                    return true;
                }
            }
            return false;
        }
    }

    public void Down()
    {
        if (!isActiveAndEnabled || IsBlocked)
        {
            return;
        }
        m_IsPressed = true;
        OnPointerDown.Invoke();
    }

    /// <summary>
    /// A release reaches the area that took the press, as Unity's pointer-up does.
    /// </summary>
    public void Up()
    {
        if (!m_IsPressed)
        {
            return;
        }
        m_IsPressed = false;
        OnPointerUp.Invoke();
    }
}
