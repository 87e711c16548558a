// Stand-in for UnityEngine's Camera (Unity is not available here): orthographic, screen and world points map linearly.
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;

		// the active camera tagged MainCamera, else the first active camera
		public static Camera main
		{
			get
			{
				Camera first = null;
				foreach (Camera c in FindObjectsOfType<Camera>())
				{
					if (!c.enabled) continue;
					if (c.CompareTag("MainCamera")) return c;
					if (first == null) first = c;
				}
				return first;
			}
		}

		// world units per screen pixel
		float unit { get { return 2f * orthographicSize / Screen.height; } }

		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3(c.x + (p.x - Screen.width * 0.5f) * unit, c.y + (p.y - Screen.height * 0.5f) * unit, c.z + p.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3((p.x - c.x) / unit + Screen.width * 0.5f, (p.y - c.y) / unit + Screen.height * 0.5f, p.z - c.z);
		}

		public Vector3 ViewportToWorldPoint(Vector3 p) { return ScreenToWorldPoint(ViewportToScreenPoint(p)); }
		public Vector3 ViewportToScreenPoint(Vector3 p) { return new Vector3(p.x * Screen.width, p.y * Screen.height, p.z); }
	}

	public static class RectTransformUtility
	{
		// without a camera the canvas is in screen space: world points are screen pixels
		public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint)
		{
			Vector3 p = cam == null ? worldPoint : cam.WorldToScreenPoint(worldPoint);
			return new Vector2(p.x, p.y);
		}

		public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
		{
			Vector3 world = new Vector3(screenPoint.x, screenPoint.y, 0f);
			if (cam != null) world = cam.ScreenToWorldPoint(new Vector3(screenPoint.x, screenPoint.y, rect.position.z - cam.transform.position.z));
			Vector3 local = rect.InverseTransformPoint(world);
			localPoint = new Vector2(local.x, local.y);
			return true;
		}
	}
}
