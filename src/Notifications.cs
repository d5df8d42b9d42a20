using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Local notifications. There is no device to show them, so each one is kept in the list of
/// scheduled ones and printed.
/// </summary>
public static class Notifications
{
	public struct Scheduled
	{
		public DateTime time;
		public string title, message;
		public int id;
	}

	public static readonly List<Scheduled> scheduled = new List<Scheduled>();

	public static void Set()
	{
		scheduled.Clear();
	}

	public static void CreateSingleNotification(DateTime time, string title, string message, int id)
	{
		scheduled.RemoveAll(n => n.id == id);
		scheduled.Add(new Scheduled { time = time, title = title, message = message, id = id });
		Debug.Log("[Notifications] #" + id + " at " + time + ": " + title + " - " + message);
	}

	public static void ClearNonRepeatingNotifications()
	{
		scheduled.Clear();
	}
}
