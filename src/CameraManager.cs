/*
 * Gives the scene's camera, found on the same object when none is assigned, a background colour
 * that steps through BgColors and wraps around.
 */
using UnityEngine;

public class CameraManager : Singleton<CameraManager>
{
    public Camera Camera;
    public Color[] BgColors;

    private int m_BgColorIndex;

    public override void Awake()
    {
        base.Awake();

        if (Camera == null)
        {
            Camera = GetComponent<Camera>();
        }
    }

    /// <summary>
    /// Each new lane gets the next background colour in turn.
    /// </summary>
    public void SwitchBgColor()
    {
        // Without this guard, the modulo below would divide by zero.
        if (BgColors.Length == 0)
        {
            return;
        }

        // The index advances before it is used, so with three colours successive calls show
        // indices 1, 2, 0, and index 0 appears only after wrapping.
        m_BgColorIndex = (m_BgColorIndex + 1) % BgColors.Length;
        Camera.backgroundColor = BgColors[m_BgColorIndex];
    }
}
