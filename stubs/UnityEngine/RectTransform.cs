// Stand-in for UnityEngine's RectTransform (Unity is not available here): anchoredPosition is the local x,y here.
namespace UnityEngine
{
	public sealed class RectTransform : Transform
	{
		public Vector2 sizeDelta = new Vector2(100f, 100f);
		public Vector2 pivot = new Vector2(0.5f, 0.5f);
		public Vector2 anchorMin = new Vector2(0.5f, 0.5f);
		public Vector2 anchorMax = new Vector2(0.5f, 0.5f);

		public Vector2 anchoredPosition
		{
			get { return new Vector2(localPosition.x, localPosition.y); }
			set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
		}

		// the rectangle around the pivot, from sizeDelta
		public Rect rect
		{
			get { return new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y); }
		}

		// bottom left, top left, top right, bottom right
		public void GetWorldCorners(Vector3[] fourCornersArray)
		{
			Rect r = rect;
			fourCornersArray[0] = TransformPoint(new Vector3(r.x, r.y, 0f));
			fourCornersArray[1] = TransformPoint(new Vector3(r.x, r.y + r.height, 0f));
			fourCornersArray[2] = TransformPoint(new Vector3(r.x + r.width, r.y + r.height, 0f));
			fourCornersArray[3] = TransformPoint(new Vector3(r.x + r.width, r.y, 0f));
		}

		internal override void CopyLocal(Transform src)
		{
			base.CopyLocal(src);
			RectTransform rt = src as RectTransform;
			if (rt == null) return;
			sizeDelta = rt.sizeDelta;
			pivot = rt.pivot;
			anchorMin = rt.anchorMin;
			anchorMax = rt.anchorMax;
		}
	}
}
