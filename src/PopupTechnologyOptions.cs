using System;
using UnityEngine.UI;

/// <summary>
/// Name and description of a built technology, with the repair of a broken one (RepareButton calls
/// Repare) when the cargo holds one of its repair costs.
/// </summary>
public class PopupTechnologyOptions : Popup
{
	[Serializable]
	public class UI
	{
		public Text Name;
		public Button RepareButton;
	}

	public UI ui;

	private TechnologyItem _technologyItem;

	public void Show(TechnologyItem technologyItem)
	{
		_technologyItem = technologyItem;
		Technology technology = technologyItem.Technology;
		Show(LanguageDictionary.Instance.GetTechnologyDesc(technology.abbreviation));
		ui.Name.text = LanguageDictionary.Instance.GetTechnologyName(technology.abbreviation);
		ui.RepareButton.gameObject.SetActive(!technologyItem.IsWorking);
		ui.RepareButton.interactable = technology.ToRepair.Exists(c => technologyItem.ParentSlot.SpaceShip.HasResourceQuantity(c.ResourceType, c.Quantity));
	}

	public void Repare()
	{
		Hide();
		_technologyItem.ParentSlot.SpaceShip.RepareTechnology(_technologyItem);
		View.Instance.ShowPopup("repairCompleted");
	}
}
