/*
 * Keeps its GameObject alive across scene loads by marking it in Awake.
 */
using UnityEngine;

public class DoNotDestroy : MonoBehaviour {
	
	public DoNotDestroy()
	{}
	
	public virtual void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}
}
