// Stand-in for the Unity engine: Camera, a perspective view with Unity's conventions. Renders nothing.
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public float nearClipPlane = 0.3f;
		public float farClipPlane = 1000f;

		public float aspect
		{
			get { return (float)Screen.width / Screen.height; }
		}

		// The first enabled camera on an active object tagged "MainCamera".
		public static Camera main
		{
			get
			{
				foreach (Camera camera in Host.Active<Camera>())
					if (camera.gameObject.tag == "MainCamera")
						return camera;
				return null;
			}
		}

		// Camera space looks down -z, as in Unity; the transform's scale is left out.
		public Matrix4x4 worldToCameraMatrix
		{
			get
			{
				Matrix4x4 m = Matrix4x4.TRS(transform.position, transform.rotation, Vector3.one).inverse;
				m.SetRow(2, -m.GetRow(2));
				return m;
			}
		}

		public Matrix4x4 projectionMatrix
		{
			get { return Matrix4x4.Perspective(fieldOfView, aspect, nearClipPlane, farClipPlane); }
		}

		// position in pixels from the bottom left of the screen; the ray starts on the near plane.
		public Ray ScreenPointToRay(Vector3 position)
		{
			float tan = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			float x = (2f * position.x / Screen.width - 1f) * tan * aspect;
			float y = (2f * position.y / Screen.height - 1f) * tan;
			Vector3 direction = transform.right * x + transform.up * y + transform.forward;
			return new Ray(transform.position + direction * nearClipPlane, direction);
		}
	}
}
