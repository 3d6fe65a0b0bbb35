using UnityEngine;

[System.Serializable]
public class Marker : MonoBehaviour {
	
	public float targetScale = 1.0f;
	public float smoothTime = 0.3f;
	private float scaleVelocity = 0.0F;
	
	public virtual void Update () {
	    float scale = Mathf.SmoothDamp(transform.localScale.x, targetScale, ref scaleVelocity, smoothTime);
	    transform.localScale = new Vector3(scale, 0.1f, scale);
		
		// targetScale oscillates between 1.0 and 1.2, and SmoothDamp takes x and z from their
		// last scale toward it, giving a gentle pulse; y stays flat at 0.1.
		targetScale = 1.0f + Mathf.PingPong(Time.time, 0.2f);
	}
}
