using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Sits on the root of a view. ChangeView unloads the current view (UnloadView message, then
/// deactivated) and loads this one (activated, then LoadView message), with the screen transition
/// chosen by the view it comes from.
/// </summary>
public class ViewConfiguration : MonoBehaviour
{
	[Serializable]
	public class ScreenTransition
	{
		/// <summary>
		/// The view this transition is for when coming from it; null for any other view.
		/// </summary>
		public Transform PreviousView;
		public bool ShowMain;
		public bool NoFadeToBlack;
		public Button ValidationButton;
	}

	public List<ScreenTransition> ScreenTransitions;
	/// <summary>
	/// The main button that is not interactable while this view is shown; null enables all three.
	/// </summary>
	public Button MainButton;
	/// <summary>
	/// Shown over the current view, which is then neither unloaded nor hidden (the red ending
	/// reuses the orbital view).
	/// </summary>
	public bool KeepPreviousView;
	/// <summary>
	/// When ChangesMusic is set, the view asks the music machine for Music once it is shown (the
	/// story views' cinematic music, the game over's).
	/// </summary>
	public bool ChangesMusic;
	public SoundReference.MusicType Music;

	[HideInInspector]
	public ScreenTransition CurrentScreenTransition;

	/// <summary>
	/// The change still waiting for the screen to be covered.
	/// </summary>
	private static Action _pendingSwap;

	public void ChangeView()
	{
		ChangeView(null);
	}

	public void ChangeView(Action actionOnViewChanged)
	{
		// A change still waiting is done first, so the views change in the order asked.
		if (_pendingSwap != null)
		{
			_pendingSwap();
		}

		View view = View.Instance;
		Transform previousView = view.CurrentView;

		CurrentScreenTransition = ScreenTransitions.Find(t => t.PreviousView != null && t.PreviousView == previousView);
		if (CurrentScreenTransition == null)
		{
			CurrentScreenTransition = ScreenTransitions.Find(t => t.PreviousView == null) ?? ScreenTransitions[0];
		}

		// Set before the messages: GalaxyView.UnloadView keeps the selected star when the warp zone
		// comes next, and the loaded views read PreviousView.
		if (previousView != transform)
		{
			view.PreviousView = previousView;
		}
		view.CurrentView = transform;
		view.CurrentViewConfiguration = this;

		// The views change once the screen is covered (the next frame without a fade), so the code
		// that asked for the change still finds the previous view's state.
		Action swap = null;
		swap = () =>
		{
			// Done already, or left from a scene that is gone.
			if (_pendingSwap != swap || view != View.Instance)
			{
				return;
			}
			_pendingSwap = null;

			if (previousView != null && !KeepPreviousView)
			{
				previousView.BroadcastMessage("UnloadView", SendMessageOptions.DontRequireReceiver);
				if (previousView != transform)
				{
					previousView.gameObject.SetActive(false);
				}
			}

			// Messages only reach active objects, so the view is shown before it loads.
			gameObject.SetActive(true);
			BroadcastMessage("LoadView", SendMessageOptions.DontRequireReceiver);
			if (ChangesMusic)
			{
				SoundReference.Instance.NextMusicType = Music;
			}

			view.MainButtons.gameObject.SetActive(CurrentScreenTransition.ShowMain);
			MainView.Instance.DisableMainButton(MainButton);

			if (actionOnViewChanged != null)
			{
				actionOnViewChanged();
			}
		};

		_pendingSwap = swap;
		if (CurrentScreenTransition.NoFadeToBlack)
		{
			view.StartCoroutine(NextFrame(swap));
		}
		else
		{
			view.FadeToBlack.StartFadeToBlack(swap);
		}
	}

	private static IEnumerator NextFrame(Action action)
	{
		yield return null;
		action();
	}
}
