// Stand-in for the Unity engine's small components (Renderer, MeshRenderer, ParticleEmitter, Animation): plain state, no rendering, particles or animation.
namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled = true;
	}

	public class MeshRenderer : Renderer { }

	public class ParticleEmitter : Component
	{
		/// Whether new particles are emitted.
		public bool emit = true;
	}

	public class Animation : Behaviour
	{
		public bool Play(string animation) { return true; }
		public void CrossFade(string animation, float fadeLength = 0.3f) { }
	}
}
