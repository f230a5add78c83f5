using UnityEngine;

/// <summary>
/// Sizes its RectTransform to the width of its active children side by side, plus Padding.
/// </summary>
public class SizeFitter : MonoBehaviour
{
	public float Padding;

	public void UpdateSize()
	{
		float width = Padding;
		for (int i = 0; i < transform.childCount; i++)
		{
			Transform child = transform.GetChild(i);
			if (child.gameObject.activeSelf)
			{
				width += child.GetComponent<RectTransform>().sizeDelta.x;
			}
		}

		RectTransform rectTransform = GetComponent<RectTransform>();
		rectTransform.sizeDelta = new Vector2(width, rectTransform.sizeDelta.y);
	}
}
