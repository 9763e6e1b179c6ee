/*
 * Drives a timed gift. GiftTime, loaded at start, is when the next gift becomes ready, and Update
 * shows the time left and the progress until then. After that it marks the gift ready and, once
 * the tutorial is done, shows CLAIM with a pulsing glow and particles. GrantGift opens the gift
 * screen, then ResetGift sets a new time GiftMinutes ahead, saves it and schedules a notification
 * when allowed.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;

public class Gift : MonoBehaviour
{
    public Text Text;
    public Image Progress;
    public Image Glow;
    public GameObject Particles;

    public bool IsGiftEnabled;
    public DateTime GiftTime;
    public double GiftMinutes = 60;

    private void Start()
    {
        if(Glow != null)
        {
            // Particles are toggled only inside the Glow check, so the two always switch together.
            Particles.SetActive(false);
            Glow.enabled = false;
        }

        GiftTime = DataManager.Instance.GetGiftTime();
    }

    public void ResetGift()
    {
        // Uses the local clock, the same one Update compares against.
        GiftTime = DateTime.Now.AddMinutes(GiftMinutes);
        DataManager.Instance.SaveGiftTime(GiftTime);
        if (DataManager.Instance.IsNotificationAllowed)
        {
            SetNotification();
        }
        IsGiftEnabled = false;
        if (Glow != null)
        {
            Glow.DOKill();
            Glow.enabled = false;
            Particles.SetActive(false);
        }
    }

    public void SetNotification()
    {
        Debug.LogError("Set Notification Allowed and Scheduling");
        DataManager.Instance.IsNotificationAllowed = true;
        // Fires a quarter minute after the gift becomes ready, for example 60.25 minutes with the
        // default.
        NotificationPocketPins.Instance.ScheduleGiftNotification(GiftMinutes + 0.25f);
    }

    private void Update()
    {
        TimeSpan l_RemainingTime = GiftTime - DateTime.Now;
        if (l_RemainingTime.TotalMinutes > 0)
        {
            // Shows the minutes and seconds of the span, zero-padded, for example 59:05.
            Text.text = string.Format("{0}:{1}", l_RemainingTime.Minutes.ToString("00"), l_RemainingTime.Seconds.ToString("00"));
            if (Progress != null)
            {
                // For example, 45 minutes left of 60 gives a fill of 0.25.
                Progress.fillAmount = (float)((GiftMinutes - l_RemainingTime.TotalMinutes) / GiftMinutes);
            }
        }
        else
        {
            // IsGiftEnabled makes this block run once per expiry, not every frame.
            if (!IsGiftEnabled)
            {
                if (Progress != null)
                {
                    Progress.fillAmount = 1;
                }
                Text.text = string.Empty;
                IsGiftEnabled = true;
                // Before the tutorial the gift is marked ready, but the label stays empty and no
                // glow shows.
                if(DataManager.Instance.HasDoneTutorial)
                {
                    Text.text = "CLAIM";
                    if (Glow != null)
                    {
                        Glow.enabled = true;
                        Particles.SetActive(true);
                        // Snaps the alpha to 1, then pulses it between 1 and 0.3 forever.
                        Glow.DOFade(1f, 0f);
                        Glow.DOFade(0.3f, 1f).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.InCubic);
                    }
                }
            }
        }
    }

    [ContextMenu("Give Gift")]
    public void EditorGift()
    {
        // A test hook that forces the ready flag. GrantGift still requires the tutorial.
        IsGiftEnabled = true;
        GrantGift();
    }

    public void GrantGift()
    {
        if (IsGiftEnabled && DataManager.Instance.HasDoneTutorial)
        {
            GameManager.Instance.ShowGift();
            // Clears the ready flag and starts the next wait.
            ResetGift();
        }
        else
        {
            Debug.LogError("GIFT NOT READY");
        }
    }
}
