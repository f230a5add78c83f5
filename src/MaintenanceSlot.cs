using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// The slot of the ship view where a resource refills one gauge.
/// </summary>
public class MaintenanceSlot : EmptySlot
{
	[System.Serializable]
	public class UI
	{
		public List<Image> ResourceIcons;
		public Image Arrow;
	}

	public UI ui;
	public SpaceShipResourceType SpaceShipResource;

	public void HideArrow()
	{
		ui.Arrow.gameObject.SetActive(false);
	}

	/// <summary>
	/// Keeps the arrow's place in the layout, unlike HideArrow.
	/// </summary>
	public void InvisibleArrow()
	{
		ui.Arrow.enabled = false;
	}
}
