using UnityEngine;

// Attach this to a GUIText to make a framerate counter.
public class ShowFramePerSecond : MonoBehaviour {
	
	public float updateInterval = 0.5F;
	
	private float accum = 0.0F;// FPS accumulated over the interval
	private int frames = 0; // Frames drawn over the interval
	private float timeleft; // Left time for current interval
	
	public ShowFramePerSecond()
	{
		updateInterval=0.5f;
	}
	
	public virtual void Start()
	{
		if(!guiText)
		{
			print("FramesPerSecond needs a GUIText component!");
			enabled=false;
			return;
		}
		timeleft=updateInterval;
	}
	
	public virtual void Update()
	{
		timeleft-=Time.deltaTime;
		// Adds each frame's rate, scaled by timeScale. The shown value is their mean over the
		// interval.
		accum+=(Time.timeScale / Time.deltaTime);
		++frames;
		
		if((timeleft<=0.0f))
		{
			// Example: 30 frames, each at 60 per second, show "60.00".
			guiText.text=("" + (accum / frames).ToString("f2"));
			
			timeleft=updateInterval;
			accum=0.0f;
			frames=0;
		}
	}
}
