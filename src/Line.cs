using UnityEngine;

/// <summary>
/// The infinite line through PointA and PointB.
/// </summary>
public class Line
{
	public Vector2 PointA;
	public Vector2 PointB;

	public Line(Vector2 pointA, Vector2 pointB)
	{
		PointA = pointA;
		PointB = pointB;
	}

	/// <summary>
	/// The line through point, at right angles to this one (PointA is point).
	/// </summary>
	public Line GetPerpendicularLine(Vector2 point)
	{
		Vector2 direction = PointB - PointA;
		return new Line(point, point + new Vector2(-direction.y, direction.x));
	}

	/// <summary>
	/// Where the two lines cross; parallel lines give infinite or NaN coordinates.
	/// </summary>
	public Vector2 Intersection(Line other)
	{
		Vector2 r = PointB - PointA;
		Vector2 s = other.PointB - other.PointA;
		Vector2 q = other.PointA - PointA;
		float t = (q.x * s.y - q.y * s.x) / (r.x * s.y - r.y * s.x);
		return new Vector2(PointA.x + t * r.x, PointA.y + t * r.y);
	}
}
