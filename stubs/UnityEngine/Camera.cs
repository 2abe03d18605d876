// A plain stand-in of the Unity engine (UnityEngine.dll): the Camera, a perspective projection
// onto its normalized viewport rect of the screen.
namespace UnityEngine
{
	public partial class Camera : Behaviour
	{
		public float fieldOfView = 60.0f;
		public float nearClipPlane = 0.3f;
		public Rect rect = new Rect(0, 0, 1, 1);

		// the first enabled camera tagged MainCamera
		public static Camera main
		{
			get {
				foreach (GameObject go in GameObject.FindGameObjectsWithTag("MainCamera")) {
					Camera c = go.GetComponent<Camera>();
					if (c != null && c.enabled) return c;
				}
				return null;
			}
		}

		public Rect pixelRect
		{
			get { return new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height); }
		}

		public int pixelWidth
		{
			get { return (int)pixelRect.width; }
		}

		public int pixelHeight
		{
			get { return (int)pixelRect.height; }
		}

		public float aspect
		{
			get { return pixelRect.width / pixelRect.height; }
		}

		private float HalfHeight
		{
			get { return Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); }
		}

		// screen pixels (x, y) and the depth z in front of the camera
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 l = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			Rect pr = pixelRect;
			float nx = l.x / (l.z * HalfHeight * aspect);
			float ny = l.y / (l.z * HalfHeight);
			return new Vector3(pr.x + (nx + 1.0f) * 0.5f * pr.width, pr.y + (ny + 1.0f) * 0.5f * pr.height, l.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Rect pr = pixelRect;
			float nx = (position.x - pr.x) / pr.width * 2.0f - 1.0f;
			float ny = (position.y - pr.y) / pr.height * 2.0f - 1.0f;
			Vector3 l = new Vector3(nx * position.z * HalfHeight * aspect, ny * position.z * HalfHeight, position.z);
			return transform.position + transform.rotation * l;
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 p = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
			return new Ray(p, p - transform.position);
		}
	}
}
