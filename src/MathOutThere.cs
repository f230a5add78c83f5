using System.Collections.Generic;
using UnityEngine;

public static class MathOutThere
{
	/// <summary>
	/// Even-odd rule: a ray from the point crosses the edges of the polygon an odd number of times
	/// when the point is inside.
	/// </summary>
	public static bool PointInPolygon(Vector2 point, List<Vector2> polygon)
	{
		bool inside = false;
		for (int i = 0, j = polygon.Count - 1; i < polygon.Count; j = i++)
		{
			Vector2 a = polygon[i];
			Vector2 b = polygon[j];
			if ((a.y > point.y) != (b.y > point.y)
				&& point.x < (b.x - a.x) * (point.y - a.y) / (b.y - a.y) + a.x)
			{
				inside = !inside;
			}
		}
		return inside;
	}
}
