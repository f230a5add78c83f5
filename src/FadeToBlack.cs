using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Full-screen image (the Image beside it) that covers the screen in black for a view change, or
/// in white around the end of a warp, then clears. Its animator is put in the
/// "Exit" state once the screen is clear, which InputManager waits for.
/// </summary>
public class FadeToBlack : MonoBehaviour
{
	[Serializable]
	public class UI
	{
		public Animator Animator;
	}

	public UI ui;
	public float Duration = 0.5f;

	/// <summary>
	/// Counts the fades started, so a new fade stops the one running.
	/// </summary>
	private int _fadeId;

	public void StartFadeToBlack(Action actionOnCovered)
	{
		StartFade(Color.black, actionOnCovered);
	}

	public void StartFadeOutWhite(Action actionOnEnd)
	{
		StartFade(Color.white, actionOnEnd);
	}

	private void StartFade(Color color, Action actionOnCovered)
	{
		_fadeId++;
		gameObject.SetActive(true);
		StartCoroutine(Fade(color, _fadeId, actionOnCovered));
	}

	/// <summary>
	/// With an action the colour first covers the screen over Duration, then the action runs; the
	/// screen always ends clearing over Duration.
	/// </summary>
	private IEnumerator Fade(Color color, int fadeId, Action actionOnCovered)
	{
		Image image = GetComponent<Image>();
		image.enabled = true;
		ui.Animator.Play("Fade");

		float start = Time.time;
		if (actionOnCovered != null)
		{
			while (Time.time - start < Duration)
			{
				image.color = new Color(color.r, color.g, color.b, (Time.time - start) / Duration);
				yield return null;
				if (fadeId != _fadeId)
				{
					yield break;
				}
			}
			image.color = color;
			actionOnCovered();
			if (fadeId != _fadeId)
			{
				yield break;
			}
			start = Time.time;
		}

		while (Time.time - start < Duration)
		{
			image.color = new Color(color.r, color.g, color.b, 1f - (Time.time - start) / Duration);
			yield return null;
			if (fadeId != _fadeId)
			{
				yield break;
			}
		}

		image.enabled = false;
		ui.Animator.Play("Exit");
	}
}
