/*
 * Drives the ship screens of a new game (the Nomad's cargo, a derelict's view and the technology
 * popup) by clicking UI paths, then checks cargo, gauges and bonuses through SpaceShip and
 * GameplayManager. Cargo slots are addressed by index: in these tests the Nomad's items fill the
 * low slots, and new resources go to the first free slot from 5 up. Items are read back as the
 * components on each slot's children. Fit and J21 build items by hand: they instantiate a prefab,
 * parent it to a slot, then Init it with that slot.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Code.Model;
using Assets.Code.Model.SolarSystem;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>J20-J22: the derelict, the cargo and its maintenance, building technologies; then the ship's rules.</summary>
public class ShipTests
{
	/// <summary>
	/// Slot is followed by a slot number and the item clone's name.
	/// </summary>
	const string Slot = "Canvas/SpaceShipView/Models/SpaceShipNomad(Clone)/Cargo/Slot", Modal = "CanvasModal/ModalPanelPopup/";
	static GameplayManager Gm { get { return GameplayManager.Instance; } }
	static SpaceShip Ship { get { return Gm.Player.SpaceShip; } }

	// A new game once its opening flight is over, the ship view opened by its key.
	static void OpenShip()
	{
		Game.Start(5);
		Host.Run(8);
		Host.PressButton("SpaceShip");
		Host.Run(1);
		Assert.Same(View.Instance.SpaceShipView.transform, View.Instance.CurrentView);
	}

	static bool Active(string path)
	{
		return Program.Find(path) != null;
	}

	static int Tons(SpaceShip ship, ResourceType type)
	{
		// Sums every stack, since one type can span several slots.
		return ship.GetResources().Where(r => r.Resource.Type == type).Sum(r => r.Tons);
	}

	static T Item<T>(SpaceShip ship, int slot) where T : Component
	{
		// true also searches inactive children; the result is null when the slot holds no T.
		return ship.ui.ListEmptySlot[slot].GetComponentInChildren<T>(true);
	}

	static Technology Tech(TechnologyType type)
	{
		return Data.Instance.Technologies.Find(t => t.Type == type);
	}

	static ResourceItem Saved(int slot, ResourceType type, int tons)
	{
		// A saved-form item with only its slot, resource and tons set, as a derelict's info lists
		// them.
		return new ResourceItem { IndexSlot = slot, Resource = Data.Instance.Resources.Find(r => r.Type == type), Tons = tons };
	}

	[Fact]
	public void J20_DerelictShip()
	{
		Game.Start(5);
		Host.Run(8);
		AbandonnedSpaceShipInfo info = new AbandonnedSpaceShipInfo
		{
			SpaceShipType = SpaceShipType.Cube, Fuel = 10, Oxygen = 100, Hull = 100,
			ListSlotItem = new List<SlotItem> { new TechnologyItem { IndexSlot = 0, Technology = Tech(TechnologyType.SolarSails), IsWorking = true }, Saved(2, ResourceType.Iron, 30), Saved(3, ResourceType.Water, 20), new BrokenSlotItem { IndexSlot = 5 } },
		};
		// Added straight to the current star, so no trip is needed; its Index then names its clone
		// in the solar-system view.
		Gm.Player.CurrentStar.AddSpatialObjectInfo(info);
		// One free slot left in the player's cargo.
		Assert.Equal(0, Ship.AddResource(ResourceType.Carbon, 400, true));
		Host.PressButton("SolarSystem");
		Host.Run(1);
		Game.Click("Canvas/SolarSystemView/SpatialObjects/SpatialObject(Clone)#" + info.Index);
		Game.Click("Canvas/SolarSystemView/PanelOrbit/Orbit", 1);

		SpaceShip other = GameObject.Find("Canvas/AbandonedSpaceShipView/OtherSpaceShipPlaceHolder/SpaceShipCube(Clone)").GetComponent<SpaceShip>();
		// The derelict's ship is built from the info: working sails, 30 iron and a broken slot 5.
		Assert.True(Item<TechnologyItem>(other, 0).IsWorking);
		Assert.Equal(30, Item<ResourceItem>(other, 2).Tons);
		Assert.NotNull(Item<BrokenSlotItem>(other, 5));
		// Orbiting the derelict counts it as viewed.
		Assert.Equal(1, Gm.Player.CountSpaceShipViewed);

		// Take all: the iron fills the free slot, the water stays on the derelict.
		Game.Click("Canvas/AbandonedSpaceShipView/PanelButtons/ShowCargo");
		// Showing the cargo hides the main buttons.
		Assert.False(Active("Canvas/AbandonedSpaceShipView/PanelButtons"));
		Game.Click("Canvas/AbandonedSpaceShipView/PanelCargoButtons/TakeAll");
		Game.Click(Modal + "PopupConfirm/Ok");
		Assert.Equal(30, Tons(Ship, ResourceType.Iron));
		Assert.Equal(0, Tons(other, ResourceType.Iron));
		// The water no longer fits, because the single free slot went to the iron.
		Assert.Equal(20, Tons(other, ResourceType.Water));
		Game.Click("Canvas/AbandonedSpaceShipView/PanelCargoButtons/HideCargo");

		// Leaving saves what the derelict holds.
		Game.Click("Canvas/AbandonedSpaceShipView/PanelButtons/Leave", 1);
		// Slot 2 is gone from the saved list, and slot 3's water is now second.
		Assert.Equal(new[] { 0, 3, 5 }, info.ListSlotItem.Select(s => s.IndexSlot));
		Assert.Equal(20, ((ResourceItem)info.ListSlotItem[1]).Tons);

		// Back in orbit of it, board: ships, cargo and gauges swap.
		Game.Click("Canvas/SolarSystemView/SpatialObjects/SpatialObject(Clone)#" + info.Index);
		Game.Click("Canvas/SolarSystemView/PanelOrbit/Orbit", 1);
		// Fuel 40, so the gauges can be seen trading places with the derelict's 10.
		Gm.Player.Fuel = 40;
		Game.Click("Canvas/AbandonedSpaceShipView/PanelButtons/Board");
		Game.Click(Modal + "PopupBoard/Ok", 1);
		Assert.Equal(SpaceShipType.Cube, Ship.Type);
		Assert.Equal(10, Gm.Player.Fuel);
		Assert.Equal(40, info.Fuel);
		Assert.Equal(SpaceShipType.Nomad, info.SpaceShipType);
		Assert.Equal(20, Tons(Ship, ResourceType.Water));
		// The Cube's sails give the 0.8 power bonus also seen in
		// WorkingTechnologiesGiveTheirBonuses.
		Assert.Equal(0.8f, Ship.BonusPower, 3);
		Assert.Equal(1, Gm.Player.CountSpaceShipUsed);
		// The derelict now holds the Nomad's cargo, including the 30 iron taken, and its five
		// technologies.
		Assert.Equal(30, info.ListSlotItem.OfType<ResourceItem>().Where(r => r.Resource.Type == ResourceType.Iron).Sum(r => r.Tons));
		Assert.Equal(5, info.ListSlotItem.OfType<TechnologyItem>().Count());
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void J21_CargoAndMaintenance()
	{
		OpenShip();
		Ship.AddResource(ResourceType.Hydrogen, 10, true);
		// 100 - 50 = 50 leaves room; the 10 tons of hydrogen then bring fuel to 60.
		Gm.ChangeFuel(-50);

		// Use for fuel: the gauge takes the tons, the item leaves the cargo.
		Game.Click(Slot + "5/ResourceItem(Clone)");
		// Hydrogen offers fuel use but not oxygen use.
		Assert.True(Active("Canvas/ContextuelResourceMenu/UseFuel"));
		Assert.False(Active("Canvas/ContextuelResourceMenu/UseOxygen"));
		Game.Click("Canvas/ContextuelResourceMenu/UseFuel");
		// The menu closes after use.
		Assert.False(Active("Canvas/ContextuelResourceMenu"));
		Assert.Equal(60, Gm.Player.Fuel);
		Assert.Equal(0, Tons(Ship, ResourceType.Hydrogen));

		// Split 10 as 4|6: the 6 go to the free slot.
		Ship.AddResource(ResourceType.Carbon, 10, true);
		Game.Click(Slot + "5/ResourceItem(Clone)");
		Game.Click("Canvas/ContextuelResourceMenu/Split");
		Game.Click(Modal + "PopupSplit/Add");
		Game.Click(Modal + "PopupSplit/Ok");
		Assert.Equal(4, Item<ResourceItem>(Ship, 5).Tons);
		Assert.Equal(6, Item<ResourceItem>(Ship, 6).Tons);

		// Drop the 6.
		Game.Click(Slot + "6/ResourceItem(Clone)");
		Game.Click("Canvas/ContextuelResourceMenu/Drop");
		Game.Click(Modal + "PopupDrop/Ok");
		Assert.Equal(4, Tons(Ship, ResourceType.Carbon));
		// Slot 6 is empty after the drop.
		Assert.Null(Item<ResourceItem>(Ship, 6));

		// Repair the broken drill with its repair resources (5 iron).
		Ship.AddResource(ResourceType.Iron, 8, true);
		Ship.GetTechnology(TechnologyType.Drill).SetOutOfService();
		// The drill out of service shows the warning icon.
		Assert.True(Active("Canvas/MainView/WarningIcon"));
		Game.Click(Slot + "1/TechnologyItem(Clone)");
		Game.Click("Canvas/ContextuelTechnologyMenu/Repair");
		Assert.True(Ship.HasWorkingTechnology(TechnologyType.Drill));
		// 8 - 5 = 3 iron left.
		Assert.Equal(3, Tons(Ship, ResourceType.Iron));
		Assert.False(Active("Canvas/MainView/WarningIcon"));
		// Closes the popup the repair shows.
		Game.Click(Modal + "Popup/Close");

		// Dismantle the telescope: its 5 silicon come to the cargo, its range goes.
		Game.Click(Slot + "3/TechnologyItem(Clone)");
		Game.Click("Canvas/ContextuelTechnologyMenu/Dismantle");
		Assert.False(Active("Canvas/ContextuelTechnologyMenu"));
		Assert.Null(Ship.GetTechnology(TechnologyType.Telescope));
		Assert.Equal(5, Tons(Ship, ResourceType.Silicon));
		// Without the telescope, its range is 0.
		Assert.Equal(0, Gm.Player.TelescopeRange);

		// Repair a broken slot.
		EmptySlot slot = Ship.ui.ListEmptySlot[9];
		// A broken item made by hand in slot 9: instantiated, parented to the slot, then Init with
		// it.
		Transform broken = Object.Instantiate(RenderingReference.Instance.PrefabBrokenSlotItem);
		broken.SetParent(slot.transform);
		broken.GetComponent<BrokenSlotItem>().Init(slot);
		Game.Click(Slot + "9/BrokenSlotItem(Clone)");
		Game.Click(Modal + "PopupRepairSlot/Ok");
		// Repairing the slot removes its child.
		Assert.Equal(0, slot.transform.childCount);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void J22_BuildTechnologies()
	{
		OpenShip();
		string probe = Modal + "PopupTechnology/Bars/TechnologyBar(Clone)#0/Build";
		Game.Click("Canvas/SpaceShipView/Panel/Technology");
		Assert.Equal(5, View.Instance.PopupTechnology.ui.TechnologyBar.Count);
		// Without its 10 iron and 5 silicon, the hydrogen probe is not built.
		Game.Click(probe);
		// Still exactly one hydrogen probe: the one the ship already carried.
		Assert.Single(Ship.GetTechnologies(), t => t.Technology.Type == TechnologyType.HydrogenProbe);
		Game.Click(Modal + "PopupTechnology/Close");

		Ship.AddResource(ResourceType.Iron, 15, true);
		Ship.AddResource(ResourceType.Silicon, 5, true);
		Game.Click("Canvas/SpaceShipView/Panel/Technology");
		Game.Click(probe);
		// Iron took slot 5 and silicon slot 6, so the probe goes to slot 7.
		TechnologyItem built = Item<TechnologyItem>(Ship, 7);
		Assert.Equal(TechnologyType.HydrogenProbe, built.Technology.Type);
		Assert.True(built.IsWorking);
		// 15 - 10 = 5 iron, and 5 - 5 = 0 silicon.
		Assert.Equal(5, Tons(Ship, ResourceType.Iron));
		Assert.Equal(0, Tons(Ship, ResourceType.Silicon));
		// The Build button is turned off after building.
		Assert.False(Program.Find(probe).GetComponent<Button>().interactable);

		// A technology learnt gets its bar.
		AdventureView.Instance.ShowResultValues(new List<Result> { new Result("learn", "ansible") }, () => { });
		Assert.Contains(TechnologyType.Ansible, Gm.Player.ListKnownTechnologies);
		Assert.Contains(View.Instance.PopupTechnology.ui.TechnologyBar, b => b.TechnologyType == TechnologyType.Ansible);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void AddResourceStacksUpToTheSlotCapacityAndReturnsWhatDoesNotFit()
	{
		OpenShip();
		// The two 60s merge: one stack fills to 100 and the other 20 start a second.
		Assert.Equal(0, Ship.AddResource(ResourceType.Iron, 60, true));
		Assert.Equal(0, Ship.AddResource(ResourceType.Iron, 60, true));
		Assert.Equal(new[] { 100, 20 }, Ship.GetResources().Select(r => r.Tons));
		// Without merging, a new slot; three free slots take 300 of 1000.
		Assert.Equal(0, Ship.AddResource(ResourceType.Iron, 10, false));
		// With three iron stacks placed, two free slots are left, so 200 of the carbon fit and 800
		// come back.
		Assert.Equal(800, Ship.AddResource(ResourceType.Carbon, 1000, true));
		Assert.Null(Ship.GetEmptySlot());
		Assert.Null(Ship.GetResourceItemForNewResource(ResourceType.Water));
		// Iron can still go on the 20-ton stack in slot 6; water finds neither a stack nor a free
		// slot.
		Assert.Equal(Ship.ui.ListEmptySlot[6], Ship.GetResourceItemForNewResource(ResourceType.Iron));
		// Iron 100 + 20 + 10 = 130, minus 125, leaves 5.
		Ship.LoseResource(ResourceType.Iron, 125);
		Assert.Equal(5, Tons(Ship, ResourceType.Iron));
		Assert.False(Ship.HasResourceQuantity(ResourceType.Iron, 6));
	}

	[Fact]
	public void WorkingTechnologiesGiveTheirBonuses()
	{
		OpenShip();
		Assert.Equal("0.7", GameObject.Find("Canvas/SpaceShipView/Specs/Ecosystem").GetComponent<Text>().text);
		Ship.GetTechnology(TechnologyType.Cryonics).SetOutOfService();
		// Out of service, cryonics no longer counts: the bonus is back to 1.
		Assert.Equal(1f, Ship.BonusEcosystem);
		Assert.Equal("1", GameObject.Find("Canvas/SpaceShipView/Specs/Ecosystem").GetComponent<Text>().text);
		Ship.GetTechnology(TechnologyType.Telescope).SetOutOfService();
		// With the telescope out of service, its range is 0.
		Assert.Equal(0, Gm.Player.TelescopeRange);
		// Two resistance technologies multiply; sails lower the fuel used.
		Fit(TechnologyType.ShieldGenerator, 5);
		Fit(TechnologyType.SupraConductorsProtection, 6);
		Fit(TechnologyType.SolarSails, 7);
		Assert.Equal(2.25f, Ship.BonusResistance, 3);
		Assert.Equal(0.8f, Ship.BonusPower, 3);
		Assert.Equal("0.8", GameObject.Find("Canvas/SpaceShipView/Specs/Power").GetComponent<Text>().text);
		// Slots 5 to 7 hold the fitted technologies, so 200 iron fill slots 8 and 9 and no slot is
		// left.
		Assert.Equal(0, Ship.AddResource(ResourceType.Iron, 200, true));
		Assert.Null(Ship.GetEmptySlot());
	}

	static void Fit(TechnologyType type, int index)
	{
		// The item is parented to the slot and given the technology and the slot through Init,
		// then SetWorking turns it on.
		EmptySlot slot = Ship.ui.ListEmptySlot[index];
		Transform t = Object.Instantiate(RenderingReference.Instance.PrefabTechnologyItem);
		t.SetParent(slot.transform);
		t.GetComponent<TechnologyItem>().Init(Tech(type), slot);
		t.GetComponent<TechnologyItem>().SetWorking();
	}
}
