using UnityEngine;

/// <summary>
/// Mining a planet from its orbit or its ground: the drill popup (its validate button calls
/// Drill, its escape button Cancel), then the search for resources and the resources found.
/// </summary>
public class DrillView : MonoBehaviour
{
	public PopupDrill PopupDrill;

	private Panel _panel;

	/// <summary>
	/// The tool the mining needs.
	/// </summary>
	protected virtual TechnologyType Technology
	{
		get { return TechnologyType.Drill; }
	}

	public void ShowPopupDrill(Panel panel)
	{
		_panel = panel;
		GameplayManager.Instance.DoActionWithTechnology(Technology, () =>
		{
			PopupDrill.Show();
			panel.Hide();
		}, () =>
		{
			panel.Show();
		});
	}

	/// <summary>
	/// The slider's level is both the fuel spent and the mining power.
	/// </summary>
	public void Drill()
	{
		int level = (int)PopupDrill.ui.Slider.value;
		PopupDrill.Hide();
		PlaySound();

		GameplayManager.Instance.ChangeFuel(-level, true);
		if (GameplayManager.Instance.ShowGameOver())
		{
			return;
		}

		GameplayManager.Instance.SearchResource(level);
		View.Instance.ResourceFoundView.GetComponent<ViewConfiguration>().ChangeView();
	}

	public void Cancel()
	{
		PopupDrill.Hide();
		_panel.Show();
	}

	protected virtual void PlaySound()
	{
		SoundReference.Instance.PlayDrill();
	}
}
