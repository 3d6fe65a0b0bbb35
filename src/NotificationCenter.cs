using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One centre where components sign up for notifications by name. Posting calls the method of
/// that name on every observer still alive.
/// </summary>
public class NotificationCenter
{
	private static NotificationCenter defaultCenter = new NotificationCenter();

	private Dictionary<string, List<Component>> observers = new Dictionary<string, List<Component>>();

	public static NotificationCenter DefaultCenter()
	{
		return defaultCenter;
	}

	/// <summary>
	/// An observer added twice for one name is kept once, so it gets each notification once.
	/// </summary>
	public virtual void AddObserver(Component observer, string name)
	{
		List<Component> list;
		if (!observers.TryGetValue(name, out list))
			observers[name] = list = new List<Component>();
		if (!list.Contains(observer))
			list.Add(observer);
	}

	public virtual void PostNotification(Component sender, string name)
	{
		PostNotification(sender, name, null);
	}

	/// <summary>
	/// Destroyed observers are dropped first. The handler is called as a message, so one returning
	/// IEnumerator runs as a coroutine; a copy of the list is walked, so handlers may add observers.
	/// </summary>
	public virtual void PostNotification(Component sender, string name, object data)
	{
		List<Component> list;
		if (!observers.TryGetValue(name, out list))
			return;
		list.RemoveAll(observer => observer == null);
		Notification notification = new Notification(sender, name, data);
		foreach (Component observer in list.ToArray())
			observer.SendMessage(name, notification, SendMessageOptions.DontRequireReceiver);
	}
}
