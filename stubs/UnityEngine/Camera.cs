// Stand-in for the Unity engine's Camera: a pinhole camera (transform and vertical field of view) for screen, viewport and world conversions; no rendering.
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public float nearClipPlane = 0.3f;

		/// The first enabled camera on an active object tagged MainCamera.
		public static Camera main
		{
			get
			{
				foreach (Camera c in Host.All<Camera>()) if (c.enabled && c.gameObject.activeInHierarchy && c.CompareTag("MainCamera")) return c;
				return null;
			}
		}

		float TanHalf => Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
		float Aspect => (float)Screen.width / Screen.height;

		/// Screen pixels (bottom-left origin) to a world ray starting on the near plane.
		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 d = new Vector3((2 * position.x / Screen.width - 1) * TanHalf * Aspect, (2 * position.y / Screen.height - 1) * TanHalf, 1);
			Quaternion q = transform.rotation;
			return new Ray(transform.position + q * (d * nearClipPlane), q * d);
		}

		/// World point to viewport (0..1 across the view, bottom-left origin); z is the distance in front of the camera.
		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 l = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			return new Vector3((l.x / (l.z * TanHalf * Aspect) + 1) / 2, (l.y / (l.z * TanHalf) + 1) / 2, l.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 v = WorldToViewportPoint(position);
			return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
		}
	}
}
