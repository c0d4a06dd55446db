// Stand-in for the in-house local notification plug-in (Sydelio.Notification).
// Nothing reaches the device: scheduled notifications are kept in a list and logged, and
// cancelling or clearing removes them from it.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Sydelio.Notification
{
	public static class Notification
	{
		public class Scheduled
		{
			public int Channel;
			public DateTime Time;
			public string Title;
			public string Message;
		}

		public static readonly List<Scheduled> ScheduledNotifications = new List<Scheduled>();

		public static void SendNotification(int channel, long delayMs, string title, string message, Color color)
		{
			var notification = new Scheduled();
			notification.Channel = channel;
			notification.Time = DateTime.Now.AddMilliseconds(delayMs);
			notification.Title = title;
			notification.Message = message;
			ScheduledNotifications.Add(notification);
			Debug.Log(string.Format("[Notification] channel {0} at {1:yyyy-MM-dd HH:mm:ss}: {2} - {3}", channel, notification.Time, title, message));
		}

		public static void CancelNotification(int channel)
		{
			int removed = ScheduledNotifications.RemoveAll(n => n.Channel == channel);
			Debug.Log(string.Format("[Notification] cancel channel {0} ({1} removed)", channel, removed));
		}

		public static void ClearNotifications()
		{
			Debug.Log(string.Format("[Notification] clear ({0} removed)", ScheduledNotifications.Count));
			ScheduledNotifications.Clear();
		}
	}
}
