using System;
using UnityEngine.UI;

/// <summary>
/// Shows the selected resource item before it is dropped or split; its buttons are wired to
/// SpaceShipView (DropResource, ShowPopupSplit, DeselectResourceItem).
/// </summary>
public class PopupResourceItem : Popup
{
	[Serializable]
	public class UI
	{
		public Image Icon;
		public Text Tons;
	}

	public UI ui;

	public override void Show()
	{
		base.Show();
		ResourceItem resourceItem = GameplayManager.Instance.SelectedResourceItem;
		ui.Icon.sprite = resourceItem.Resource.IconBuild;
		ui.Tons.text = resourceItem.Tons.ToString();
	}
}
