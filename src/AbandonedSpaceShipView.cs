/*
 * Runs the screen for boarding an abandoned ship found at the player's current star. LoadView
 * builds a live copy of that ship from the slot items saved in the star's AbandonnedSpaceShipInfo,
 * moves the player's cargo into this view and shows both ships' specs. Transfers and dismantling
 * act on either ship after a confirm popup. TakeOverTheShip swaps the two ships and stores the old
 * player ship's items and gauges in the star's info. UnloadView must follow LoadView: it writes
 * the other ship's items back unless a takeover happened, then puts the player's cargo back in
 * place.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Assets.Code.Model.SolarSystem;

public class AbandonedSpaceShipView : MonoBehaviour {

	[System.Serializable]
	public class UI{
		public Transform OtherSpaceShipPlaceHolder;
		public Transform OtherSpaceShipPlaceHolderPosition;
		public Specs SpecsSpaceShip;
		public Specs SpecsOtherSpaceShip;
		public Transform SpaceShipCargoPlaceHolder;
		public Transform ButtonTakeOver;
		public Transform ButtonShowCargo;
		public Panel PanelCargoButtons;
		public Panel PanelButtons;
		public Popup PopupBoard;
	}
	public UI ui;

	/// <summary>
	/// Where the player's cargo sat before LoadView moved it into this view; DestroyOtherSpaceShip
	/// puts it back there.
	/// </summary>
	private Vector3 _previousCargoPosition;
	/// <summary>
	/// Prefab component for the abandoned ship's type; only its image sprite is read after
	/// instantiation.
	/// </summary>
	private SpaceShip _otherSpaceShipTemplate;
	/// <summary>
	/// Live instance shown in this view, filled from the star's saved slot items and destroyed on
	/// unload.
	/// </summary>
	private SpaceShip _otherSpaceShip;
	/// <summary>
	/// Captured in LoadView; after a takeover it still points at the old ship, which
	/// DestroyOtherSpaceShip restores to its normal layout.
	/// </summary>
	private SpaceShip _playerSpaceShip;
	/// <summary>
	/// Only set by a takeover: the mini sprite that was current before the swap, whose parent is
	/// destroyed on unload.
	/// </summary>
	private SpriteRenderer _otherMiniSpaceShip;
	/// <summary>
	/// Tells DestroyOtherSpaceShip not to overwrite the star's saved items, which the takeover has
	/// already replaced with the old player ship's items.
	/// </summary>
	private bool _takeOverTheShip;

	public void TakeOverTheShip(){
		HidePopupBoard ();

		_takeOverTheShip = true;

		// Destroy is deferred to the end of the frame, so childCount stays the same while this
		// loop removes Synergy-tagged cargo children.
		for (int i = 0; i < _playerSpaceShip.ui.Cargo.transform.childCount; i++) {
			Transform child = _playerSpaceShip.ui.Cargo.transform.GetChild(i);
			if(child.tag == "Synergy"){
				Destroy(child.gameObject);
			}
		}

		var abandonedSpaceShip = GameplayManager.Instance.Player.CurrentStar.GetSelectedInfo<AbandonnedSpaceShipInfo>();
		// The used counter grows only the first time any player boards this ship.
		if(!abandonedSpaceShip.IsUsed){
			GameplayManager.Instance.Player.CountSpaceShipUsed++;
		}

		SpaceShip tempSpaceShip;
		// The returned ship becomes the player's new ship. The out ship is hidden and its image
		// becomes the current mini sprite. The previous mini is kept so unload can destroy its
		// parent.
		SpaceShip spaceShip = View.Instance.SpaceShipView.CreateSpaceShip(_otherSpaceShip.Type, out tempSpaceShip);
		spaceShip.Init(ui.SpecsOtherSpaceShip);
		tempSpaceShip.gameObject.SetActive(false);
		_otherMiniSpaceShip = View.Instance.CurrentMiniSpaceShip;
		View.Instance.CurrentMiniSpaceShip = tempSpaceShip.ui.SpaceShipImage.GetComponent<SpriteRenderer>();

		// Copies each occupied slot to the slot at the same position in the new ship. This relies
		// on the new ship, built from the same type, having at least as many slots.
		for(int i = 0; i < _otherSpaceShip.ui.ListEmptySlot.Count; i++){
			EmptySlot slotOtherSpaceShip = _otherSpaceShip.ui.ListEmptySlot[i];
			EmptySlot slotSpaceShip = spaceShip.ui.ListEmptySlot[i];
			if(slotOtherSpaceShip.transform.childCount > 0){
				ResourceItem resourceItem = slotOtherSpaceShip.transform.GetChild(0).GetComponent<ResourceItem>();
				TechnologyItem technologyItem = slotOtherSpaceShip.transform.GetChild(0).GetComponent<TechnologyItem>();
				BrokenSlotItem brokenSlotItem = slotOtherSpaceShip.transform.GetChild(0).GetComponent<BrokenSlotItem>();

				if(resourceItem != null){
					Transform resourceItemTemplate = RenderingReference.Instance.PrefabResourceItem;
					Transform resourceItemTransform = Instantiate(resourceItemTemplate, slotSpaceShip.transform.position, Quaternion.identity);
					ResourceItem resource = resourceItemTransform.GetComponent<ResourceItem>();
					resourceItemTransform.SetParent(slotSpaceShip.transform);
					resource.Init(slotSpaceShip, resourceItem.Resource.Type, resourceItem.Tons);
					resourceItemTransform.localScale = Vector3.one;
				}
				else if(technologyItem != null){
					Transform technologyItemTemplate = RenderingReference.Instance.PrefabTechnologyItem;
					Transform technologyItemTransform = Instantiate(technologyItemTemplate, slotSpaceShip.transform.position, Quaternion.identity);
					TechnologyItem technology = technologyItemTransform.GetComponent<TechnologyItem>();
					technologyItemTransform.SetParent(slotSpaceShip.transform);
					technology.Init(technologyItem.Technology, slotSpaceShip);
					if(technologyItem.IsWorking){
						technology.SetWorking();
					}
					else{
						technology.SetOutOfService();
					}
					technologyItemTransform.localScale = Vector3.one;
				}
				else if(brokenSlotItem != null){
					Transform brokenSlotItemTemplate = RenderingReference.Instance.PrefabBrokenSlotItem;
					Transform brokenSlotItemTransform = Instantiate(brokenSlotItemTemplate, slotSpaceShip.transform.position, Quaternion.identity);
					BrokenSlotItem brokenSlot = brokenSlotItemTransform.GetComponent<BrokenSlotItem>();
					brokenSlotItemTransform.SetParent(slotSpaceShip.transform);
					brokenSlot.Init(slotSpaceShip);
					brokenSlotItemTransform.localScale = Vector3.one;
				}
				// DetachChildren makes the slot read as empty at once, before the deferred Destroy
				// runs.
				Destroy(slotOtherSpaceShip.transform.GetChild(0).gameObject);
				slotOtherSpaceShip.transform.DetachChildren();
			}
		}

		// From here the other ship carries the old player type; DestroyOtherSpaceShip passes this
		// type to SpaceShipView.DestroySpaceShip.
		_otherSpaceShip.Type = _playerSpaceShip.Type;

		// The star's info now describes the ship the player leaves behind: its type, flags and,
		// next, its slot items.
		abandonedSpaceShip.SpaceShipType = GameplayManager.Instance.Player.SpaceShip.Type;
		abandonedSpaceShip.IsUsed = true;
		abandonedSpaceShip.IsViewed = true;
		CopySlotItemsToAbandonedSpaceShip(_playerSpaceShip);

		// The old ship's slots are cleared only after their contents were copied into the info.
		foreach(EmptySlot emptySlot in _playerSpaceShip.ui.ListEmptySlot){
			if(emptySlot.transform.childCount > 0){
				Destroy(emptySlot.transform.GetChild(0).gameObject);
				emptySlot.transform.DetachChildren();
			}
		}

		GameplayManager.Instance.Player.SpaceShip = spaceShip;

		// Gauges are swapped, not copied. For example, player fuel 40 and abandoned fuel 70 give
		// the player 70 and leave 40 in the star's info.
		int tempFuel = GameplayManager.Instance.Player.Fuel;
		int tempOxygen = GameplayManager.Instance.Player.Oxygen;
		int tempHull = GameplayManager.Instance.Player.Hull;

		GameplayManager.Instance.Player.Fuel = abandonedSpaceShip.Fuel;
		GameplayManager.Instance.Player.Oxygen = abandonedSpaceShip.Oxygen;
		GameplayManager.Instance.Player.Hull = abandonedSpaceShip.Hull;

		abandonedSpaceShip.Fuel = tempFuel;
		abandonedSpaceShip.Oxygen = tempOxygen;
		abandonedSpaceShip.Hull = tempHull;

		GameplayManager.Instance.SetGaugeValues(GameplayManager.Instance.Player.Fuel, GameplayManager.Instance.Player.Oxygen, GameplayManager.Instance.Player.Hull);

		GameplayManager.Instance.Player.SpaceShip.RefreshWarningIcon();

		GetComponent<ViewConfiguration>().ChangeView();

		AchievementManager.Instance.UnlockAchievement(AchievementType.BoardSpaceShip);
		// Achievements are checked against the new ship's type, since Player.SpaceShip was
		// replaced above.
		if(GameplayManager.Instance.Player.SpaceShip.Type == SpaceShipType.Ennemi){
			AchievementManager.Instance.UnlockAchievement(AchievementType.BoardEnemySpaceShip);
		}
		if(GameplayManager.Instance.Player.SpaceShip.Type == SpaceShipType.Cube){
			AchievementManager.Instance.UnlockAchievement(AchievementType.BoardCubeSpaceShip);
		}
		if(GameplayManager.Instance.Player.SpaceShip.Type == SpaceShipType.Disque){
			AchievementManager.Instance.UnlockAchievement(AchievementType.BoardDisqueSpaceShip);
		}
	}

	/// <summary>
	/// Resets takeover state from any earlier visit. CopySpaceShip has to run before the specs
	/// calls, because it creates _otherSpaceShip.
	/// </summary>
	public void LoadView(){
		_otherMiniSpaceShip = null;
		_takeOverTheShip = false;
		_playerSpaceShip = GameplayManager.Instance.Player.SpaceShip;
		CopySpaceShip();

		ui.SpecsOtherSpaceShip.InitSpecs(_otherSpaceShip);
		ui.SpecsSpaceShip.InitSpecs(_playerSpaceShip);

		_otherSpaceShip.ComputeBonus();

		_playerSpaceShip.Init(ui.SpecsSpaceShip);
		_playerSpaceShip.ComputeBonus();

		// Saved before the cargo is reparented and moved, so unload can restore it.
		_previousCargoPosition = _playerSpaceShip.ui.Cargo.GetComponent<RectTransform>().anchoredPosition;

		_playerSpaceShip.transform.position = Vector2.zero;
		_playerSpaceShip.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
		// The 0.65 scale matches the other ship's cargo scale in CopySpaceShip. ScaleAdapter is
		// disabled so it does not undo this; DestroyOtherSpaceShip enables it again.
		_playerSpaceShip.transform.localScale = new Vector3(0.65f, 0.65f, 1f);
		_playerSpaceShip.GetComponent<ScaleAdapter>().enabled = false;

		Animator playerSpaceShipMiniAnimator = View.Instance.CurrentMiniSpaceShip.transform.parent.GetComponent<Animator>();
		playerSpaceShipMiniAnimator.Play("SpaceShip_ArriveAbandonnedSpaceShip");

		// The cargo leaves the ship's hierarchy for this view, is hidden, and sits at the
		// placeholder's anchored position.
		_playerSpaceShip.ui.Cargo.SetParent(transform);
		_playerSpaceShip.HideCargo();
		_playerSpaceShip.ui.Cargo.GetComponent<RectTransform>().anchoredPosition = ui.SpaceShipCargoPlaceHolder.GetComponent<RectTransform>().anchoredPosition;

		View.Instance.SpaceShipModelsView.gameObject.SetActive(false);
		View.Instance.SpaceShipPanelView.gameObject.SetActive(false);
		View.Instance.SpaceShipView.gameObject.SetActive(true);
		ui.ButtonTakeOver.gameObject.SetActive(true);
		ui.ButtonShowCargo.gameObject.SetActive(true);

		var abandonnedSpaceShip = GameplayManager.Instance.Player.CurrentStar.GetSelectedInfo<AbandonnedSpaceShipInfo>();
		// The viewed counter grows once per abandoned ship, however often it is revisited.
		if(!abandonnedSpaceShip.IsViewed){
			GameplayManager.Instance.Player.CountSpaceShipViewed++;
			abandonnedSpaceShip.IsViewed = true;
		}

		if(_otherSpaceShip.Type == SpaceShipType.Croissant){
			AchievementManager.Instance.UnlockAchievement(AchievementType.FoundCroissantSpaceShip);
		}

		// The player-level flag limits this to the first Arche ship found. That visit opens the
		// SOS view and hides the take-over and cargo buttons.
		if(_otherSpaceShip.Type == SpaceShipType.Arche && !GameplayManager.Instance.Player.IsSOSYellowViewed){
			GameplayManager.Instance.Player.IsSOSYellowViewed = true;
			AchievementManager.Instance.UnlockAchievement(AchievementType.FoundArcheSpaceShip);
			View.Instance.InstantiateView(RenderingReference.Instance.PrefabSOSYellow, true);
			ui.ButtonTakeOver.gameObject.SetActive(false);
			ui.ButtonShowCargo.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Finds the prefab whose Type matches the saved SpaceShipType, instantiates it under the
	/// placeholder and rebuilds its saved slot contents.
	/// </summary>
	private void CopySpaceShip(){
		var abandonnedSpaceShip = GameplayManager.Instance.Player.CurrentStar.GetSelectedInfo<AbandonnedSpaceShipInfo>();
		_otherSpaceShipTemplate = Data.Instance.SpaceShips.Find(s => s.Type == abandonnedSpaceShip.SpaceShipType).PrefabSpaceShip.GetComponent<SpaceShip>();
		Transform smallSpaceShipInstance = Instantiate(_otherSpaceShipTemplate.transform, ui.OtherSpaceShipPlaceHolder.position, Quaternion.identity);
		smallSpaceShipInstance.SetParent(ui.OtherSpaceShipPlaceHolder);
		_otherSpaceShip = smallSpaceShipInstance.GetComponent<SpaceShip>();
		_otherSpaceShip.Init(ui.SpecsOtherSpaceShip);
		_otherSpaceShip.transform.localScale = Vector3.one;
		RectTransform smallSpaceShipInstanceRect = _otherSpaceShip.GetComponent<RectTransform>();
		// Anchors and pivot at (1,1) with a zero offset pin the ship to the placeholder's
		// top-right corner.
		smallSpaceShipInstanceRect.anchorMax = Vector2.one;
		smallSpaceShipInstanceRect.anchorMin = Vector2.one;
		smallSpaceShipInstanceRect.pivot = Vector2.one;
		smallSpaceShipInstanceRect.anchoredPosition = Vector2.zero;
		SpriteRenderer mini = ui.OtherSpaceShipPlaceHolderPosition.GetComponent<SpriteRenderer>();
		mini.sprite = _otherSpaceShipTemplate.ui.SpaceShipImage.GetComponent<Image>().sprite;
		_otherSpaceShip.GetComponent<ScaleAdapter>().enabled = false;

		// The large ship image is hidden; the placeholder's SpriteRenderer shows the ship instead.
		_otherSpaceShip.ui.SpaceShipImage.gameObject.SetActive(false);
		_otherSpaceShip.HideCargo();
		_otherSpaceShip.gameObject.SetActive(true);
		_otherSpaceShip.transform.localScale = Vector2.one;
		RectTransform cargo = _otherSpaceShip.ui.Cargo.GetComponent<RectTransform>();
		cargo.anchorMax = Vector2.one;
		cargo.anchorMin = Vector2.one;

		// Shifts the cargo left by its scaled width and 25 up. For example, a width of 400 gives a
		// local position of (-260, 25, 0).
		cargo.localPosition = -new Vector3(cargo.sizeDelta.x * 0.65f, -25, 0);
		cargo.localScale = new Vector3(0.65f, 0.65f, 1f);

		// Each saved item goes into the slot whose Index equals its IndexSlot.
		// CopySlotItemsToAbandonedSpaceShip writes that IndexSlot as the slot's position in
		// ListEmptySlot.
		foreach(SlotItem slotItem in abandonnedSpaceShip.ListSlotItem){
			var emptySlot = _otherSpaceShip.ui.ListEmptySlot.Find(es => es.Index == slotItem.IndexSlot);

			// These casts are null for other item kinds and are read only in the branch for their
			// own kind.
			var resourceItem = slotItem as ResourceItem;
			var technologyItem = slotItem as TechnologyItem;

			if(slotItem is ResourceItem){
				Transform resourceItemTemplate = RenderingReference.Instance.PrefabResourceItem;
				Transform resourceItemTransform = Instantiate(resourceItemTemplate, emptySlot.transform.position, Quaternion.identity);
				ResourceItem resource = resourceItemTransform.GetComponent<ResourceItem>();
				resourceItemTransform.SetParent(emptySlot.transform);
				resource.Init(emptySlot, resourceItem.Resource.Type, resourceItem.Tons);
				resourceItemTransform.localScale = Vector3.one;
			}
			else if(slotItem is TechnologyItem){
				Transform technologyItemTemplate = RenderingReference.Instance.PrefabTechnologyItem;
				Transform technologyItemTransform = Instantiate(technologyItemTemplate, emptySlot.transform.position, Quaternion.identity);
				TechnologyItem technology = technologyItemTransform.GetComponent<TechnologyItem>();
				technologyItemTransform.SetParent(emptySlot.transform);
				technology.Init(technologyItem.Technology, emptySlot);
				if(technologyItem.IsWorking){
					technology.SetWorking();
				}
				else{
					technology.SetOutOfService();
				}
				technologyItemTransform.localScale = Vector3.one;
			}
			else if(slotItem is BrokenSlotItem){
				Transform brokenSlotItemTemplate = RenderingReference.Instance.PrefabBrokenSlotItem;
				Transform brokenSlotItemTransform = Instantiate(brokenSlotItemTemplate, emptySlot.transform.position, Quaternion.identity);
				BrokenSlotItem brokenSlot = brokenSlotItemTransform.GetComponent<BrokenSlotItem>();
				brokenSlot.Init(emptySlot);
				brokenSlotItemTransform.SetParent(emptySlot.transform);
				brokenSlotItemTransform.localScale = Vector3.one;
			}
		}
	}

	/// <summary>
	/// Replaces the star's saved list with a fresh snapshot of the source ship's occupied slots.
	/// Each child's ResourceItem, TechnologyItem or BrokenSlotItem becomes a plain data object. For
	/// example, a resource in the third slot is saved with IndexSlot 2.
	/// </summary>
	private void CopySlotItemsToAbandonedSpaceShip(SpaceShip spaceShipSource){
		var abandonedSpaceShip = GameplayManager.Instance.Player.CurrentStar.GetSelectedInfo<AbandonnedSpaceShipInfo>();
		abandonedSpaceShip.ListSlotItem = new List<SlotItem>();

		for(int i = 0; i < spaceShipSource.ui.ListEmptySlot.Count; i++){
			EmptySlot slotSpaceShip = spaceShipSource.ui.ListEmptySlot[i];
			if(slotSpaceShip.transform.childCount > 0){
				SlotItem slotItem = null;
				ResourceItem resourceItem = slotSpaceShip.transform.GetChild(0).GetComponent<ResourceItem>();
				TechnologyItem technologyItem = slotSpaceShip.transform.GetChild(0).GetComponent<TechnologyItem>();
				BrokenSlotItem brokenSlotItem = slotSpaceShip.transform.GetChild(0).GetComponent<BrokenSlotItem>();

				if(resourceItem != null){
					slotItem = new ResourceItem();
					((ResourceItem)slotItem).Resource = resourceItem.Resource;
					((ResourceItem)slotItem).Tons = resourceItem.Tons;
				}
				else if(technologyItem != null){
					slotItem = new TechnologyItem();
					((TechnologyItem)slotItem).IsWorking = technologyItem.IsWorking;
					((TechnologyItem)slotItem).Technology = technologyItem.Technology;
				}
				else if(brokenSlotItem != null){
					slotItem = new BrokenSlotItem();
				}
				slotItem.IndexSlot = i;
				abandonedSpaceShip.ListSlotItem.Add(slotItem);
			}
		}
	}

	/// <summary>
	/// Without a takeover, the other ship's current slots, including any transfers, are saved back
	/// to the star. With a takeover the info already holds the old player ship's items.
	/// </summary>
	private void DestroyOtherSpaceShip(){
		if(!_takeOverTheShip){
			CopySlotItemsToAbandonedSpaceShip(_otherSpaceShip);
		}

		// Detaching first leaves the placeholder empty at once, before the deferred Destroy.
		ui.OtherSpaceShipPlaceHolder.DetachChildren();
		Destroy(_otherSpaceShip.gameObject);
		// Undoes what LoadView did to the player ship: scale, cargo parent, visibility, position
		// and ScaleAdapter.
		_playerSpaceShip.transform.localScale = Vector3.one;
		_playerSpaceShip.ui.Cargo.localScale = Vector3.one;
		_playerSpaceShip.ui.Cargo.SetParent(_playerSpaceShip.transform);
		_playerSpaceShip.ui.Cargo.gameObject.SetActive(true);
		_playerSpaceShip.ui.Cargo.GetComponent<RectTransform>().anchoredPosition = _previousCargoPosition;
		_playerSpaceShip.GetComponent<ScaleAdapter>().enabled = true;

		SpaceShipView.Instance.DestroySpaceShip(_otherSpaceShip.Type);

		// Set only by TakeOverTheShip, so a plain visit skips this.
		if(_otherMiniSpaceShip != null){
			Destroy(_otherMiniSpaceShip.transform.parent.gameObject);
		}
	}

	/// <summary>
	/// After a takeover, Player.SpaceShip is the new ship, which was initialized with this view's
	/// specs panel. Its Specs is pointed back at the main specs view here.
	/// </summary>
	public void UnloadView(){
		DestroyOtherSpaceShip();
		View.Instance.SpaceShipModelsView.gameObject.SetActive(true);
		View.Instance.SpaceShipPanelView.gameObject.SetActive(true);
		View.Instance.SpaceShipView.gameObject.SetActive(false);
		GameplayManager.Instance.Player.SpaceShip.ui.Specs = View.Instance.SpaceShipSpecsView.GetComponent<Specs>();

	}

	/// <summary>
	/// Opens both cargos side by side and swaps the specs panels and main buttons for the cargo
	/// buttons; HideCargo reverses each step.
	/// </summary>
	public void ShowCargo(){
		_playerSpaceShip.ShowCargo();
		_otherSpaceShip.ShowCargo();
		ui.SpecsOtherSpaceShip.gameObject.SetActive(false);
		ui.SpecsSpaceShip.gameObject.SetActive(false);
		ui.PanelButtons.Hide();
		ui.PanelCargoButtons.Show();

		View.Instance.MainView.HideButtons();
	}

	public void HideCargo(){
		_playerSpaceShip.HideCargo();
		_otherSpaceShip.HideCargo();
		ui.SpecsOtherSpaceShip.gameObject.SetActive(true);
		ui.SpecsSpaceShip.gameObject.SetActive(true);
		ui.PanelButtons.Show();
		ui.PanelCargoButtons.Hide();

		View.Instance.MainView.ShowButtons();
	}

	public void ShowPopupBoard(){
		ui.PopupBoard.Show();
	}

	public void HidePopupBoard(){
		ui.PopupBoard.Hide();
	}

	public void DismantlePlayerSpaceShip(){
		DismantleSpaceShip (GameplayManager.Instance.Player.SpaceShip);
	}

	public void DismantleOtherSpaceShip(){
		DismantleSpaceShip (_otherSpaceShip);
	}

	/// <summary>
	/// Nothing changes until the player confirms; then every technology item on the ship is
	/// destroyed.
	/// </summary>
	private void DismantleSpaceShip(SpaceShip spaceShip)
	{
		View.Instance.PopupConfirm.Show(() => {
			foreach(TechnologyItem technologyItem in spaceShip.GetTechnologies()){
				technologyItem.Destroy(false);
			}
		});
	}

	public void TransferAllPlayerToOther(){
		TransferAll (GameplayManager.Instance.Player.SpaceShip, _otherSpaceShip);
	}

	public void TransferAllOtherToPlayer(){
		TransferAll (_otherSpaceShip, GameplayManager.Instance.Player.SpaceShip);
	}

	/// <summary>
	/// On confirm, each resource in the source is offered to the destination. AddResource returns
	/// the tons it could not take. For example, 30 tons with room for 20 returns 10, and the source
	/// item drops to 10. A return of 0 removes the source item.
	/// </summary>
	public void TransferAll(SpaceShip from, SpaceShip to)
	{
		View.Instance.PopupConfirm.Show(() => {
			foreach(ResourceItem resourceItem in from.GetResources()){
				int tonsLeft = to.AddResource(resourceItem.Resource.Type, resourceItem.Tons, false);
				if(tonsLeft > 0){
					resourceItem.NewQuantity(tonsLeft);
				}
				else{
					resourceItem.Destroy();
				}
			}
		});
	}
}
