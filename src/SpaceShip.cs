using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Assets.Code.Model;
using AssemblyCSharp;

/// <summary>
/// A ship model: its slots and what they hold, its characteristics and the bonuses of its working
/// technologies. Slot children are slot items only, the first child being the one held.
/// </summary>
public class SpaceShip : MonoBehaviour
{
	[System.Serializable]
	public class UI
	{
		public Transform Cargo;
		public Transform SpaceShipImage;
		public List<EmptySlot> ListEmptySlot;
		public Specs Specs;
	}

	public UI ui;
	public SpaceShipType Type;
	public List<ResourceMaintenance> ListResourceMaintenance = new List<ResourceMaintenance>();
	/// <summary>
	/// Technologies a new game's ship starts with, working, in the first free slots.
	/// </summary>
	public List<TechnologyType> InitialTechnologies = new List<TechnologyType>();
	/// <summary>
	/// The tutorial's ship has these instead, each in its slot: the items TutorialView points at by
	/// slot; the same technologies are known.
	/// </summary>
	public List<StartingItem> TutorialItems = new List<StartingItem>();
	public int SlotCapacity = 100;

	// Power scales fuel use, Ecosystem oxygen use; Resistance divides damage. Bonuses multiply them.
	public float Power = 1;
	public float BonusPower = 1;
	public float Ecosystem = 1;
	public float BonusEcosystem = 1;
	public float Resistance = 1;
	public float BonusResistance = 1;

	[System.Serializable]
	public class StartingItem
	{
		public int Slot;
		public TechnologyType Technology;
		// Tons of Resource, or 0 for the technology.
		public ResourceType Resource;
		public int Tons;
	}

	public int CountBrokenSlotMin;
	public int CountBrokenSlotMax;

	/// <summary>
	/// Links the slots to this ship, numbered by their position, and gives the specs panel that
	/// ComputeBonus refreshes.
	/// </summary>
	public void Init(Specs specs)
	{
		ui.Specs = specs;
		for (int i = 0; i < ui.ListEmptySlot.Count; i++)
		{
			ui.ListEmptySlot[i].Index = i;
			ui.ListEmptySlot[i].SpaceShip = this;
		}
	}

	public void ComputeBonus()
	{
		BonusPower = 1;
		BonusEcosystem = 1;
		BonusResistance = 1;

		foreach (TechnologyItem technologyItem in GetTechnologies())
		{
			if (!technologyItem.IsWorking)
			{
				continue;
			}

			switch (technologyItem.Technology.Type)
			{
				case TechnologyType.SolarSails:
					BonusPower *= 0.8f;
					break;
				case TechnologyType.GravitationalSails:
					BonusPower *= 0.6f;
					break;
				case TechnologyType.SubspaceReactor:
					BonusPower *= 0.5f;
					break;
				case TechnologyType.Cryonics:
					BonusEcosystem *= 0.7f;
					break;
				case TechnologyType.SharedCryonics:
					BonusEcosystem *= 0.5f;
					break;
				case TechnologyType.ShieldGenerator:
					BonusResistance *= 1.5f;
					break;
				case TechnologyType.SupraConductorsProtection:
					BonusResistance *= 1.5f;
					break;
				case TechnologyType.GravitationalWellGenerator:
					BonusResistance *= 2f;
					break;
			}
		}

		ui.Specs.InitSpecs(this);

		if (this == GameplayManager.Instance.Player.SpaceShip)
		{
			RefreshWarningIcon();
		}
	}

	/// <summary>
	/// Shows on the main view what the player's ship state changes outside the cargo: the warning
	/// icon while a technology or a slot is broken, and the ranges and drill capacity of its
	/// working technologies.
	/// </summary>
	public void RefreshWarningIcon()
	{
		Player player = GameplayManager.Instance.Player;
		// GalaxyView draws 960 and 320 at scale 1. No telescope is range 0; a ship always travels
		// 320, twice as far with a space folder.
		player.TelescopeRange = HasWorkingTechnology(TechnologyType.Telescope) ? 960f : 0f;
		player.SpaceFolderRange = HasWorkingTechnology(TechnologyType.SpaceFolder) ? 640f : 320f;
		player.DrillCapacity = HasWorkingTechnology(TechnologyType.PlanetaryExpansion) ? 2f : 1f;
		GalaxyView.Instance.UpdateTelescopeRange();
		GalaxyView.Instance.UpdateSpaceFolderRange();

		List<SlotItem> slotItems = GetSlotItems();
		if (slotItems.Exists(s => s is BrokenSlotItem || (s is TechnologyItem && !((TechnologyItem)s).IsWorking)))
		{
			MainView.Instance.ShowSpaceshipBreakedIcon();
		}
		else
		{
			MainView.Instance.HideSpaceshipBreakedIcon();
		}
	}

	public void ShowCargo()
	{
		ui.Cargo.gameObject.SetActive(true);
	}

	public void HideCargo()
	{
		ui.Cargo.gameObject.SetActive(false);
	}

	public List<SlotItem> GetSlotItems()
	{
		List<SlotItem> slotItems = new List<SlotItem>();
		foreach (EmptySlot emptySlot in ui.ListEmptySlot)
		{
			if (emptySlot.transform.childCount > 0)
			{
				slotItems.Add(emptySlot.transform.GetChild(0).GetComponent<SlotItem>());
			}
		}
		return slotItems;
	}

	public List<ResourceItem> GetResources()
	{
		return GetSlotItems().OfType<ResourceItem>().ToList();
	}

	public List<TechnologyItem> GetTechnologies()
	{
		return GetSlotItems().OfType<TechnologyItem>().ToList();
	}

	/// <summary>
	/// A working one first, so a broken copy does not hide a working one; null when absent.
	/// </summary>
	public TechnologyItem GetTechnology(TechnologyType technologyType)
	{
		List<TechnologyItem> technologyItems = GetTechnologies().FindAll(t => t.Technology.Type == technologyType);
		TechnologyItem working = technologyItems.Find(t => t.IsWorking);
		return working != null ? working : technologyItems.FirstOrDefault();
	}

	public bool HasWorkingTechnology(TechnologyType technologyType)
	{
		return GetTechnologies().Exists(t => t.Technology.Type == technologyType && t.IsWorking);
	}

	public bool IsTechnologyBroken(TechnologyType technologyType)
	{
		TechnologyItem technologyItem = GetTechnology(technologyType);
		return technologyItem != null && !technologyItem.IsWorking;
	}

	public EmptySlot GetEmptySlot()
	{
		return ui.ListEmptySlot.Find(s => s.transform.childCount == 0);
	}

	/// <summary>
	/// A slot holding the same resource with room left, else an empty slot, else null.
	/// </summary>
	public EmptySlot GetResourceItemForNewResource(ResourceType resourceType)
	{
		ResourceItem resourceItem = GetResources().Find(r => r.Resource.Type == resourceType && r.Tons < SlotCapacity);
		if (resourceItem != null)
		{
			return resourceItem.ParentSlot;
		}
		return GetEmptySlot();
	}

	public bool HasResourceQuantity(ResourceType resourceType, int quantity)
	{
		return GetResources().FindAll(r => r.Resource.Type == resourceType).Sum(r => r.Tons) >= quantity;
	}

	/// <summary>
	/// Fills the items of that resource first when mergeWithSameResource, then empty slots, each up
	/// to SlotCapacity. Returns the tons that did not fit.
	/// </summary>
	public int AddResource(ResourceType resourceType, int tons, bool mergeWithSameResource)
	{
		if (mergeWithSameResource)
		{
			foreach (ResourceItem resourceItem in GetResources().FindAll(r => r.Resource.Type == resourceType))
			{
				int added = Mathf.Min(tons, SlotCapacity - resourceItem.Tons);
				if (added > 0)
				{
					resourceItem.NewQuantity(resourceItem.Tons + added);
					tons -= added;
				}
			}
		}

		EmptySlot emptySlot = GetEmptySlot();
		while (tons > 0 && emptySlot != null)
		{
			int added = Mathf.Min(tons, SlotCapacity);
			Transform resourceItemTransform = Instantiate(RenderingReference.Instance.PrefabResourceItem, emptySlot.transform.position, Quaternion.identity);
			resourceItemTransform.SetParent(emptySlot.transform);
			resourceItemTransform.localScale = Vector3.one;
			resourceItemTransform.GetComponent<ResourceItem>().Init(emptySlot, resourceType, added);
			tons -= added;
			emptySlot = GetEmptySlot();
		}

		return tons;
	}

	/// <summary>
	/// Takes up to tons of that resource, emptied items being destroyed.
	/// </summary>
	public void LoseResource(ResourceType resourceType, int tons)
	{
		foreach (ResourceItem resourceItem in GetResources().FindAll(r => r.Resource.Type == resourceType))
		{
			if (tons <= 0)
			{
				break;
			}

			int lost = Mathf.Min(tons, resourceItem.Tons);
			tons -= lost;
			if (lost == resourceItem.Tons)
			{
				resourceItem.Destroy();
			}
			else
			{
				resourceItem.NewQuantity(resourceItem.Tons - lost);
			}
		}
	}

	/// <summary>
	/// Pays each repair cost the cargo holds, as the contextual menu offers the repair as soon as
	/// one of them is there.
	/// </summary>
	public void RepareTechnology(TechnologyItem technologyItem)
	{
		foreach (ResourceCost resourceCost in technologyItem.Technology.ToRepair)
		{
			if (HasResourceQuantity(resourceCost.ResourceType, resourceCost.Quantity))
			{
				LoseResource(resourceCost.ResourceType, resourceCost.Quantity);
			}
		}
		technologyItem.SetWorking();
	}

	public void RepareTechnologyWithOmega(TechnologyItem technologyItem)
	{
		LoseResource(ResourceType.Omega, 1);
		technologyItem.SetWorking();
	}

	/// <summary>
	/// Frees the broken slot chosen last (GameplayManager.CurrentEmptySlot).
	/// </summary>
	public void RepairSlot()
	{
		Transform brokenSlotItem = GameplayManager.Instance.CurrentEmptySlot.transform.GetChild(0);
		brokenSlotItem.SetParent(null);
		Destroy(brokenSlotItem.gameObject);
		ComputeBonus();
	}
}
