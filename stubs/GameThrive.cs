// Stand-in for the GameThrive push notification plug-in: Init keeps the handler; nothing is ever pushed.
using System.Collections.Generic;
using UnityEngine;

public class GameThrive {
	public delegate void NotificationReceived (string message, Dictionary<string, object> additionalData, bool isActive);

	internal static NotificationReceived notificationReceived;

	public static void Init (string appId, string googleProjectNumber, NotificationReceived inNotificationDelegate) {
		notificationReceived = inNotificationDelegate;
		Debug.Log ("push: registered " + appId);
	}
}
