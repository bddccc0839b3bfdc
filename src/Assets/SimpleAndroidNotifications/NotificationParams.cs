/*
 * Defines the notification icon choices and a plain settings bag for one Android notification: id,
 * delay, texts, icons, and sound, vibration and light toggles that default to on.
 */
using System;
using UnityEngine;

namespace Assets.SimpleAndroidNotifications
{
	public enum NotificationIcon
	{
		Bell, Clock, Event, Heart, Message, Star
	}

	public class NotificationParams
	{
		public int Id;
		public TimeSpan Delay;
		public string Title;
		public string Message;
		public string Ticker;
		public NotificationIcon SmallIcon;
		public Color SmallIconColor;
		public string LargeIcon;
		public bool Sound = true;
		public bool Vibrate = true;
		public bool Light = true;
	}
}
