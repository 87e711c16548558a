/*
 * On each LateUpdate, hides every child RectTransform whose world rectangle lies outside the
 * camera's view, comparing only x and y.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIVisibleInCamera : MonoBehaviour
{
	public Camera camera;

	// Update is called once per frame
	void LateUpdate()
	{
		var topRight = camera.ViewportToWorldPoint(new Vector3(1, 1, 0));
		// Viewport corners are taken at depth 0, which gives an orthographic camera's full view
		// rectangle.
		var bottomLeft = camera.ViewportToWorldPoint(Vector3.zero);

		var camBound = new Bounds((bottomLeft + topRight) / 2, topRight - bottomLeft);

		var corners = new Vector3[4];
		// The foreach casts each child to RectTransform.
		foreach(RectTransform child in transform)
		{
			child.GetWorldCorners(corners);

			var bound = CalcBound(corners);
			bool intersect = Intersect2D(bound, camBound);

			child.gameObject.SetActive(intersect);
		}
	}

	Bounds CalcBound(Vector3[] v)
	{
		var max = v[0];
		var min = v[0];
		for(int i = 1; i < v.Length; i++)
		{
			min = Vector3.Min(min, v[i]);
			max = Vector3.Max(max, v[i]);
		}
		return new Bounds((min + max) / 2, max - min);
	}

	bool Intersect2D(Bounds b1, Bounds b2)
	{
		// Rectangles that only touch at an edge count as intersecting.
		if((b1.min.x > b2.max.x) || (b1.min.y > b2.max.y) ||
			(b2.min.x > b1.max.x) || (b2.min.y > b1.max.y))
		{
			return false;
		}
		return true;
	}
}
