/*
 * On Awake, moves a RectTransform along one axis to a position taken from the camera's aspect
 * ratio, and keeps the other axis at its original anchored value.
 */
using UnityEngine;

public class PositionByAspectRatio : MonoBehaviour
{
    public RectTransform RectTransform;
    public eAxis Axis;
    public Vector2 MinMaxValueByAspectRatio;

    Vector2 m_OriginalPosition;
    
    float m_AxisPosition;
    Vector2 m_Position;

    void Awake()
    {
        if(RectTransform == null)
        {
            Debug.LogError("Set RectTransform");
        }

        m_OriginalPosition = RectTransform.anchoredPosition;

        // Aspect is first mapped to 0..1 within Constants.MinMaxAspectRatio, clamped at both ends
        // by InverseLerp, then into MinMaxValueByAspectRatio; for a range of 1..2, an aspect of
        // 1.5 gives the midpoint of the two values.
        m_AxisPosition = Mathf.Lerp(MinMaxValueByAspectRatio.x, MinMaxValueByAspectRatio.y, Mathf.InverseLerp(Constants.MinMaxAspectRatio.x, Constants.MinMaxAspectRatio.y, Singleton<CameraManager>.Instance.Camera.aspect));
        m_Position.Set(this.Axis == eAxis.Horizontal ? m_AxisPosition : m_OriginalPosition.x, this.Axis == eAxis.Vertical ? m_AxisPosition : m_OriginalPosition.y);

        RectTransform.anchoredPosition = m_Position;
    }
}
