using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps, for GalaxyView, the ground the star camera (View.CameraStars) may show: BigTrapezium is the
/// telescope area, the square of half side TelescopeRange + Marge around the current star;
/// LittleTrapezium is what the camera shows on the galaxy plane (z = 0), relative to PointCenterZero,
/// the point the camera looks at, when the camera stood at PointCenter. So at a camera position p
/// the view is LittleTrapezium + (p - PointCenter + PointCenterZero). Recomputed every frame.
/// Corners: Big is bottom-left, bottom-right, top-right, top-left; Little is one step behind
/// (top-left first), so Little[i + 1] is the corner of Big[i]. Lines i of both lists are the same
/// side: left, bottom, right, top.
/// </summary>
public class CameraStars : MonoBehaviour
{
	public static CameraStars Instance;

	public float Marge = 50f;

	public List<Vector2> BigTrapezium = new List<Vector2>();
	public List<Vector2> LittleTrapezium = new List<Vector2>();
	public List<Line> LinesBigTrapezium = new List<Line>();
	public List<Line> LinesLittleTrapezium = new List<Line>();
	public Vector2 PointCenter;
	public Vector2 PointCenterZero;

	void OnEnable()
	{
		Instance = this;
	}

	void Update()
	{
		// Nothing to hold before the galaxy has a current star.
		if (GameplayManager.Instance == null || GameplayManager.Instance.Player == null
			|| GameplayManager.Instance.Player.CurrentStar == null)
		{
			return;
		}

		Camera camera = View.Instance.CameraStars;
		Vector3 position = camera.transform.position;
		Quaternion rotation = camera.transform.rotation;
		float tanY = System.MathF.Tan(camera.fieldOfView * Mathf.PI / 360f);
		float tanX = tanY * camera.aspect;

		PointCenter = new Vector2(position.x, position.y);
		PointCenterZero = OnGalaxyPlane(position, Rotate(rotation, new Vector3(0f, 0f, 1f)));

		// In the space the camera moves in, which is the stars' local one (GalaxyView places the camera there).
		Vector2 star = GameplayManager.Instance.Player.CurrentStar.transform.localPosition;
		float half = GameplayManager.Instance.Player.TelescopeRange + Marge;
		BigTrapezium = new List<Vector2>
		{
			star + new Vector2(-half, -half), star + new Vector2(half, -half),
			star + new Vector2(half, half), star + new Vector2(-half, half)
		};

		LittleTrapezium = new List<Vector2>();
		float[,] corners = { { -1f, 1f }, { -1f, -1f }, { 1f, -1f }, { 1f, 1f } };
		for (int i = 0; i < 4; i++)
		{
			Vector3 ray = Rotate(rotation, new Vector3(corners[i, 0] * tanX, corners[i, 1] * tanY, 1f));
			LittleTrapezium.Add(OnGalaxyPlane(position, ray) - PointCenterZero);
		}

		List<Vector2> big = BigTrapezium;
		List<Vector2> little = LittleTrapezium;
		LinesBigTrapezium = new List<Line> { new Line(big[3], big[0]), new Line(big[0], big[1]), new Line(big[1], big[2]), new Line(big[2], big[3]) };
		// The left and right sides start at their corner farther out (on the wider, far side), the
		// one GalaxyView pushes back onto the telescope side.
		Line left = little[0].x <= little[1].x ? new Line(little[0], little[1]) : new Line(little[1], little[0]);
		Line right = little[3].x >= little[2].x ? new Line(little[3], little[2]) : new Line(little[2], little[3]);
		LinesLittleTrapezium = new List<Line> { left, new Line(little[1], little[2]), right, new Line(little[3], little[0]) };
	}

	/// <summary>
	/// Where a ray from the camera meets z = 0; a ray (nearly) parallel to the plane is taken as
	/// meeting it far away.
	/// </summary>
	static Vector2 OnGalaxyPlane(Vector3 origin, Vector3 direction)
	{
		float distance = -origin.z / Mathf.Max(direction.z, 0.01f);
		return new Vector2(origin.x + direction.x * distance, origin.y + direction.y * distance);
	}

	static Vector3 Rotate(Quaternion q, Vector3 v)
	{
		// v + 2w (q x v) + 2 q x (q x v), with q the vector part of the quaternion.
		Vector3 u = new Vector3(q.x, q.y, q.z);
		Vector3 t = Cross(u, v) * 2f;
		return v + t * q.w + Cross(u, t);
	}

	static Vector3 Cross(Vector3 a, Vector3 b)
	{
		return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
	}

	/// <summary>
	/// Debug drawing, seen in the editor only.
	/// </summary>
	public void DrawSquare(Vector2 center, Color color, float size)
	{
		float half = size / 2f;
		Vector3 a = center + new Vector2(-half, -half);
		Vector3 b = center + new Vector2(half, -half);
		Vector3 c = center + new Vector2(half, half);
		Vector3 d = center + new Vector2(-half, half);
		Debug.DrawLine(a, b, color);
		Debug.DrawLine(b, c, color);
		Debug.DrawLine(c, d, color);
		Debug.DrawLine(d, a, color);
	}
}
