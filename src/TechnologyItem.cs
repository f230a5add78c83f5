using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A built technology in a ship slot, working or out of service. A click opens the technology menu.
/// </summary>
public class TechnologyItem : SlotItem
{
	[System.Serializable]
	public class UI
	{
		public Text Name;
		public Transform OutOfServiceIcon;
	}

	public UI ui;
	public Technology Technology;
	public bool IsWorking;

	private void Awake()
	{
		GetComponent<Button>().onClick.AddListener(OnClick);
	}

	public void Init(Technology technology, EmptySlot parentSlot)
	{
		Technology = technology;
		ParentSlot = parentSlot;
		IndexSlot = parentSlot.Index;
		ui.Name.text = LanguageDictionary.Instance.GetTechnologyName(technology.abbreviation);
	}

	public void SetWorking()
	{
		IsWorking = true;
		ui.OutOfServiceIcon.gameObject.SetActive(false);
		ParentSlot.SpaceShip.ComputeBonus();
	}

	public void SetOutOfService()
	{
		IsWorking = false;
		ui.OutOfServiceIcon.gameObject.SetActive(true);
		ParentSlot.SpaceShip.ComputeBonus();
	}

	public void OnClick()
	{
		if (!View.Instance.SpaceShipView.CanMoveResourceItem)
		{
			return;
		}

		View.Instance.SpaceShipView.CanMoveResourceItem = false;
		ContextualMenu contextualMenu = View.Instance.ContextuelTechnologyMenu;
		contextualMenu.transform.position = transform.position;
		contextualMenu.ShowContextualMenuTechnology(this);
	}

	/// <summary>
	/// Dismantles the technology: its ToScavenge resources go to the ship's cargo, its own slot
	/// included, unless isLost.
	/// </summary>
	public void Destroy(bool isLost)
	{
		SpaceShip spaceShip = ParentSlot.SpaceShip;
		transform.SetParent(null);
		Object.Destroy(gameObject);

		if (!isLost)
		{
			foreach (ResourceCost resourceCost in Technology.ToScavenge)
			{
				spaceShip.AddResource(resourceCost.ResourceType, resourceCost.Quantity, true);
			}
		}
		spaceShip.ComputeBonus();
		// The slot freed may allow a build in the open technology popup (the tutorial dismantles with it open).
		View.Instance.PopupTechnology.RefreshBars();
	}
}
