using UnityEngine;

/// <summary>
/// What a posted notification carries to its handlers: who sent it, its name and its data.
/// </summary>
[System.Serializable]
public class Notification
{
	public Component sender;
	public string name;
	public object data;

	public Notification(Component sender, string name, object data)
	{
		this.sender = sender;
		this.name = name;
		this.data = data;
	}
}
