// Stand-in for the outside DepthOfField image effect script: a behaviour that can be switched on and off; no image effect.
public class DepthOfField : UnityEngine.MonoBehaviour { }
