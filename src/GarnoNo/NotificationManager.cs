/*
 * Static notification hooks for clearing, scheduling and consent; every method body is empty, so
 * each call returns without effect.
 */
using System;
using UnityEngine;

namespace GarnoNo
{
    public static class NotificationManager
    {
        public static void ClearAllNotifications()
        {
        }

        public static void ScheduleNotification(string description, DateTime fireDate)
        {
        }

        public static void RegisterNotificationConsent()
        {
        }
    }
}
