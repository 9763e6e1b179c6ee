// Stand-in for the mobile notifications package (a device): what is scheduled is printed with its due time.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Unity.Notifications.Android
{
    public enum Importance
    {
        None,
        Low,
        Default,
        High
    }

    public struct AndroidNotificationChannel
    {
        public string Id;
        public string Name;
        public string Description;
        public Importance Importance;

        public AndroidNotificationChannel(string i_Id, string i_Name, string i_Description, Importance i_Importance)
        {
            Id = i_Id;
            Name = i_Name;
            Description = i_Description;
            Importance = i_Importance;
        }
    }

    public struct AndroidNotification
    {
        public string Title;
        public string Text;
        public DateTime FireTime;
    }

    public static class AndroidNotificationCenter
    {
        private static readonly HashSet<string> s_Channels = new HashSet<string>();
        private static int s_NextId;

        public static void RegisterNotificationChannel(AndroidNotificationChannel i_Channel) { s_Channels.Add(i_Channel.Id); }

        public static int SendNotification(AndroidNotification i_Notification, string i_ChannelId)
        {
            if (!s_Channels.Contains(i_ChannelId))
            {
                throw new ArgumentException("No channel " + i_ChannelId);
            }
            Engine.Print(string.Format("[Notification] \"{0}\" due {1:yyyy-MM-dd HH:mm:ss}", i_Notification.Title, i_Notification.FireTime));
            return ++s_NextId;
        }

        /// <summary>
        /// Only prints; nothing is kept to cancel, unlike the real call, which removes pending
        /// notifications.
        /// </summary>
        public static void CancelAllScheduledNotifications() { Engine.Print("[Notification] the pending ones cancelled"); }
    }
}
