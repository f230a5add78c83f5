// Stands in for Unity's engine: UnityEngine.RectTransformUtility (screen space = world space here).
namespace UnityEngine
{
	public sealed class RectTransformUtility
	{
		public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam)
		{
			Vector3 p = rect.position, s = rect.lossyScale;
			float w = rect.sizeDelta.x * s.x, h = rect.sizeDelta.y * s.y;
			float left = p.x - rect.pivot.x * w, bottom = p.y - rect.pivot.y * h;
			return screenPoint.x >= left && screenPoint.x <= left + w && screenPoint.y >= bottom && screenPoint.y <= bottom + h;
		}
	}
}
