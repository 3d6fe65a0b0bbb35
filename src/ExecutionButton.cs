/*
 * On a left click over this object's collider, sends "ExecutionButtonActivated" to the root
 * GameObject of its hierarchy.
 */
using UnityEngine;

public class ExecutionButton : MonoBehaviour {
	
	public GameObject executionButtonObject;
	
	public ExecutionButton()
	{}
	
	public virtual void OnMouseOver()
	{
		if((Input.GetMouseButtonDown(0)))
		{
			transform.root.gameObject.SendMessage("ExecutionButtonActivated");
		}
	}

}
