using UnityEngine;
using UnityEngine.UI;
using Assets.Code.Model;

/// <summary>
/// Tons of one resource in a slot. A click opens the resource menu and shows the drop icon.
/// </summary>
public class ResourceItem : SlotItem
{
	[System.Serializable]
	public class UI
	{
		public Image Icon;
		public Text Tons;
		public Button DropIcon;
	}

	public UI ui;
	public Resource Resource;
	public int Tons;
	/// <summary>
	/// The slot the item is sent from, where what does not fit goes back.
	/// </summary>
	public EmptySlot EmptySlotTool;

	private void Awake()
	{
		GetComponent<Button>().onClick.AddListener(OnClick);
		ui.DropIcon.onClick.AddListener(() => View.Instance.SpaceShipView.ShowPopupDrop());
	}

	public void Init(EmptySlot parentSlot, ResourceType resourceType, int tons)
	{
		ParentSlot = parentSlot;
		IndexSlot = parentSlot.Index;
		Resource = Data.Instance.Resources.Find(r => r.Type == resourceType);
		ui.Icon.sprite = Resource.IconBuild;
		HideDropIcon();
		NewQuantity(tons);
	}

	public void NewQuantity(int tons)
	{
		Tons = tons;
		ui.Tons.text = tons.ToString();
	}

	public void OnClick()
	{
		if (!View.Instance.SpaceShipView.CanMoveResourceItem)
		{
			return;
		}

		ContextualMenu contextualMenu = View.Instance.ContextuelResourceMenu;
		contextualMenu.transform.position = transform.position;
		contextualMenu.ShowContextualMenuResource(this);
		ui.DropIcon.gameObject.SetActive(true);
	}

	public void HideDropIcon()
	{
		ui.DropIcon.gameObject.SetActive(false);
	}

	/// <summary>
	/// Detached at once, so the slot is free in this frame although the object goes at its end.
	/// </summary>
	public void Destroy()
	{
		ParentSlot = null;
		transform.SetParent(null);
		Destroy(gameObject);
	}

	/// <summary>
	/// Puts the item back at rest in its slot; an item merged away has none.
	/// </summary>
	public void MoveToParent()
	{
		if (ParentSlot == null)
		{
			return;
		}

		transform.SetParent(ParentSlot.transform);
		transform.localPosition = Vector3.zero;
		transform.localScale = Vector3.one;
		HideDropIcon();
	}

	/// <summary>
	/// Gives the item a new slot. When that slot holds the same resource and mergeWithSameResource,
	/// the tons join it up to the ship's slot capacity and the rest goes back to EmptySlotTool.
	/// </summary>
	public void ChangeParent(EmptySlot emptySlot, bool mergeWithSameResource)
	{
		if (mergeWithSameResource && emptySlot.transform.childCount > 0)
		{
			ResourceItem resourceItem = emptySlot.transform.GetChild(0).GetComponent<ResourceItem>();
			int added = Mathf.Min(Tons, emptySlot.SpaceShip.SlotCapacity - resourceItem.Tons);
			resourceItem.NewQuantity(resourceItem.Tons + added);
			if (added == Tons)
			{
				Destroy();
				return;
			}
			NewQuantity(Tons - added);
			emptySlot = EmptySlotTool;
		}

		ParentSlot = emptySlot;
		IndexSlot = emptySlot.Index;
	}

	/// <summary>
	/// Refills the gauge of GameplayManager.CurrentEmptySlot, a maintenance slot, one point a ton.
	/// What the gauge cannot take stays in the item, back in its slot.
	/// </summary>
	public void StartMaintenance()
	{
		MaintenanceSlot maintenanceSlot = (MaintenanceSlot)GameplayManager.Instance.CurrentEmptySlot;
		int tonsLeft = 0;
		switch (maintenanceSlot.SpaceShipResource)
		{
			case SpaceShipResourceType.Fuel:
				tonsLeft = GameplayManager.Instance.ChangeFuel(Tons);
				break;
			case SpaceShipResourceType.Oxygen:
				tonsLeft = GameplayManager.Instance.ChangeOxygen(Tons);
				break;
			case SpaceShipResourceType.Hull:
				tonsLeft = GameplayManager.Instance.ChangeHull(Tons);
				break;
		}

		if (tonsLeft > 0)
		{
			NewQuantity(tonsLeft);
			MoveToParent();
		}
		else
		{
			Destroy();
		}

		View.Instance.SpaceShipView.CanMoveResourceItem = true;
	}
}
