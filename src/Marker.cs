using UnityEngine;

[System.Serializable]
public class Marker : MonoBehaviour {
	
	public float targetScale = 1.0f;
	public float smoothTime = 0.3f;
	private float yVelocity = 0.0F;
	
	public virtual void Update () {
	    float y = Mathf.SmoothDamp(transform.localScale.x, targetScale, ref yVelocity, smoothTime);
	    transform.localScale = new Vector3(y, 0.1f, y);
		
		// targetScale oscillates between 1.0 and 1.2, and SmoothDamp takes x and z from their
		// last scale toward it, giving a gentle pulse; y stays flat at 0.1.
		targetScale = 1.0f + Mathf.PingPong(Time.time, 0.2f);
	}
}
