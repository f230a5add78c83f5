using UnityEngine.UI;

/// <summary>
/// Makes its slot unusable until repaired; a click offers the repair.
/// </summary>
public class BrokenSlotItem : SlotItem
{
	private void Awake()
	{
		GetComponent<Button>().onClick.AddListener(OnClick);
	}

	public void Init(EmptySlot parentSlot)
	{
		ParentSlot = parentSlot;
		IndexSlot = parentSlot.Index;
	}

	public void OnClick()
	{
		if (!View.Instance.SpaceShipView.CanMoveResourceItem)
		{
			return;
		}

		GameplayManager.Instance.CurrentEmptySlot = ParentSlot;
		View.Instance.SpaceShipView.ui.PopupRepairSlot.Show();
	}
}
