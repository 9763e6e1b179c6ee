/*
 * Moves a UI element to a fixed Y when no banner ad shows, and back to its placed position when
 * one does. The check runs on enable and again two seconds after start, and only while the game is
 * waiting for input.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BannerPosAdjuster : MonoBehaviour
{
    /// <summary>
    /// Anchored Y used when ads are removed or the remote banner setting is off.
    /// </summary>
    public float NoBannerYPosition;
    public bool IsNoBanner;
    private RectTransform m_RectTransform;
    private Vector3 m_OrgPosition;

    private void Awake()
    {
        m_RectTransform = GetComponent<RectTransform>();
        // Stored before any adjustment so that the banner case can restore it.
        m_OrgPosition = m_RectTransform.anchoredPosition;
    }

    private IEnumerator Start()
    {
        // A second check, so that a no-ads or remote banner value that changes after the first
        // check is also applied.
        yield return new WaitForSeconds(2f);
        adjustPosition();
    }

    private void OnEnable()
    {
        adjustPosition();
    }

    private void adjustPosition()
    {
        // In any other input state the position is left as it is.
        if (GameManager.Instance.CurrentInputState == GameInputState.WaitingInput)
        {

            if (DataManager.Instance.IsNoAds || !RemoteSettingsManager.Instance.IsBannerEnabled)
            {
                m_RectTransform.anchoredPosition = new Vector2(m_RectTransform.anchoredPosition.x, NoBannerYPosition);
            }
            else
            {
                m_RectTransform.anchoredPosition = m_OrgPosition;
            }
        }
    }
}
