using System;
using Unity.Notifications.Android;

/// <summary>
/// Schedules the local notification that tells the player a gift is ready.
/// </summary>
public class NotificationPocketPins : Singleton<NotificationPocketPins>
{
    public string Title = "Your gift is ready!";
    public string Text = "Come back and claim your diamonds.";

    private const string k_ChannelId = "gift";

    public override void Awake()
    {
        base.Awake();

        AndroidNotificationCenter.RegisterNotificationChannel(new AndroidNotificationChannel(k_ChannelId, "Gifts", "Gift reminders", Importance.Default));
    }

    /// <summary>
    /// Only one gift reminder is pending at a time.
    /// </summary>
    public void ScheduleGiftNotification(double i_Minutes)
    {
        AndroidNotificationCenter.CancelAllScheduledNotifications();

        AndroidNotification notification = new AndroidNotification();
        notification.Title = Title;
        notification.Text = Text;
        notification.FireTime = DateTime.Now.AddMinutes(i_Minutes);
        AndroidNotificationCenter.SendNotification(notification, k_ChannelId);
    }
}
