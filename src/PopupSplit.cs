using System;
using UnityEngine.UI;

/// <summary>
/// Splits the selected resource item in two parts of at least one ton each: LeftPart stays in the
/// item, RightPart goes to a new one (SpaceShipView.SplitResource, the validate button).
/// </summary>
public class PopupSplit : Popup
{
	[Serializable]
	public class UI
	{
		public Text LeftText;
		public Text RightText;
	}

	public UI ui;
	public int LeftPart;
	public int RightPart;

	public override void Show()
	{
		base.Show();
		int tons = GameplayManager.Instance.SelectedResourceItem.Tons;
		RightPart = tons / 2;
		LeftPart = tons - RightPart;
		Refresh();
	}

	/// <summary>
	/// Moves one ton from the left part to the right one.
	/// </summary>
	public void Add()
	{
		if (LeftPart > 1)
		{
			LeftPart--;
			RightPart++;
			Refresh();
		}
	}

	public void Subtract()
	{
		if (RightPart > 1)
		{
			RightPart--;
			LeftPart++;
			Refresh();
		}
	}

	private void Refresh()
	{
		ui.LeftText.text = LeftPart.ToString();
		ui.RightText.text = RightPart.ToString();
	}
}
