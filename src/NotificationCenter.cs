/*
 * Routes notifications by type: each type maps to one multicast delegate, which addListener grows,
 * removeListener shrinks and postNotification invokes with the posted note. BoolNotification adds
 * one flag to the type, and defaultCenter is one instance shared by all callers.
 */
using System.Collections.Generic;

public enum NotificationType { OnPlayerDestroyed, OnPlayerHitFromBack, OnPlayerHitFromSide, OnPressedPlayAgain, OnSpeedUp, OnTouchedScreenAccel };

public class Notification
{
	public NotificationType type;

	public Notification(NotificationType type)
	{
		this.type = type;
	}
}

public class BoolNotification : Notification
{
	public bool varBool;

	public BoolNotification(NotificationType type, bool varBool) : base(type)
	{
		this.varBool = varBool;
	}
}

/// <summary>
/// Hands each posted notification to the listeners registered for its type.
/// </summary>
public class NotificationCenter
{
	public delegate void OnNotificationDelegate(Notification note);

	public static NotificationCenter defaultCenter = new NotificationCenter();

	private Dictionary<NotificationType, OnNotificationDelegate> listeners = new Dictionary<NotificationType, OnNotificationDelegate>();

	public void addListener(OnNotificationDelegate listener, NotificationType type)
	{
		// A missing type yields null, and null plus a delegate is just that delegate; adding the
		// same listener twice makes it run twice per post.
		listeners[type] = listeners.GetValueOrDefault(type) + listener;
	}

	public void removeListener(OnNotificationDelegate listener, NotificationType type)
	{
		// Removing the last listener stores null rather than deleting the key.
		listeners[type] = listeners.GetValueOrDefault(type) - listener;
	}

	public void postNotification(Notification note)
	{
		// Types with no entry, or a null chain, are skipped.
		listeners.GetValueOrDefault(note.type)?.Invoke(note);
	}
}
