using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A floating "+n" or "-n" by a gauge (the Text beside it): the index-th one appears after index
/// delays, then rises and fades out and is destroyed.
/// </summary>
public class TextValue : MonoBehaviour
{
	public float Delay = 0.2f;
	public float Duration = 1f;
	public float Speed = 40f;

	private float _startTime;
	private Text _text;

	public void InitTextValue(int value, int index)
	{
		_text = GetComponent<Text>();
		_text.text = value > 0 ? "+" + value : value.ToString();
		_text.enabled = false;
		_startTime = Time.time + index * Delay;
	}

	void Update()
	{
		float time = Time.time - _startTime;
		if (time < 0f)
		{
			return;
		}

		_text.enabled = true;
		transform.localPosition += new Vector3(0f, Speed * Time.deltaTime, 0f);
		Color color = _text.color;
		_text.color = new Color(color.r, color.g, color.b, 1f - time / Duration);

		if (time >= Duration)
		{
			Destroy(gameObject);
		}
	}
}
