/*
 * Drives the ship screen. It switches between the full ship and a cargo-only layout, fills the
 * specs and maintenance panels from the player's current ship, and acts on the resource item held
 * in GameplayManager.SelectedResourceItem by dropping, splitting or deselecting it. Every Show and
 * Load method first calls Start to refresh the cached ship before touching its UI.
 * CanMoveResourceItem is the shared lock: the popup methods turn it off, and drop, a completed
 * split and deselect turn it back on. CreateSpaceShip and DestroySpaceShip add and remove ship
 * models by type.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class SpaceShipView : MonoBehaviour
{
    /// <summary>
    /// Scene references assigned in the inspector. LoadView reads ListMaintenanceSlot and Specs,
    /// and the popup methods open the three popups.
    /// </summary>
    [Serializable]
    public class UI
    {
        public PopupResourceItem PopupDrop;
        public PopupResourceItem PopupSplitOrDrop;
        public PopupSplit PopupSplit;
        public PopupRepairSlot PopupRepairSlot;
        public Specs Specs;
        public RectTransform BackButton;
        public Animator AnimatorSpaceShip;
        public Transform Maintenance;
        public Transform ButtonTechnology;
        public List<MaintenanceSlot> ListMaintenanceSlot;
        public Transform Models;
    }

    /// <summary>
    /// Assigned in OnEnable, so it refers to the view enabled most recently.
    /// </summary>
    public static SpaceShipView Instance;
    public UI ui;
    public List<Transform> ListViewBackButton;

    private SpaceShip _currentSpaceShip;
    private bool _canMoveResourceItem = true;
    /// <summary>
    /// Setting this also enables or disables the main view's buttons, so locking item movement
    /// while a popup is open freezes navigation too. The setter runs even when the value does not
    /// change.
    /// </summary>
    public bool CanMoveResourceItem
    {
        get { return _canMoveResourceItem; }
        set
        {
            _canMoveResourceItem = value;

            if (_canMoveResourceItem == false)
            {
                View.Instance.MainView.DisableButtons();
            }
            else
            {
                View.Instance.MainView.EnableButtons();
            }
        }
    }

    public int CountInteractionZone;

    public void OnEnable()
    {
        Instance = this;
    }

    /// <summary>
    /// Called again by every Show and Load method so the cached ship follows the player's current
    /// ship, for instance after the ship has been replaced, and a pending HideCargo does not hide
    /// the view shown again.
    /// </summary>
    void Start()
    {
        CancelInvoke("HideSpaceShipView");
        _currentSpaceShip = GameplayManager.Instance.Player.SpaceShip;
    }

    /// <summary>
    /// Activates the view, hides the ship image and the ship panel, and plays the Show animation.
    /// ShowOnlyCargo does the same without the animation.
    /// </summary>
    public void ShowOnlyCargoWithAnimation()
    {
        Start();

        gameObject.SetActive(true);
        _currentSpaceShip.ui.SpaceShipImage.gameObject.SetActive(false);
        View.Instance.SpaceShipPanelView.gameObject.SetActive(false);
        ui.AnimatorSpaceShip.Play("Show");
    }

    public void HideCargo()
    {
        ui.AnimatorSpaceShip.Play("Hide");
        // The one-second delay gives the Hide animation time to play before the object is
        // deactivated.
        Invoke("HideSpaceShipView", 1f);
    }

    public void HideSpaceShipView()
    {
        gameObject.SetActive(false);
    }

    public void ShowOnlyCargo()
    {
        Start();

        gameObject.SetActive(true);
        _currentSpaceShip.ui.SpaceShipImage.gameObject.SetActive(false);
        View.Instance.SpaceShipPanelView.gameObject.SetActive(false);
    }

    /// <summary>
    /// Unlike the cargo methods, this does not activate the game object. It only restores the ship
    /// image and the panel, and returns the animator to Normal on a view that is already active.
    /// </summary>
    public void Show()
    {
        Start();

        _currentSpaceShip.ui.SpaceShipImage.gameObject.SetActive(true);
        View.Instance.SpaceShipPanelView.gameObject.SetActive(true);
        ui.AnimatorSpaceShip.Play("Normal");
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void HideAllMaintenanceArrows()
    {
        foreach (MaintenanceSlot maintenanceSlot in ui.ListMaintenanceSlot)
        {
            maintenanceSlot.HideArrow();
        }
    }

    public void InvisibleAllMaintenanceArrows()
    {
        foreach (MaintenanceSlot maintenanceSlot in ui.ListMaintenanceSlot)
        {
            maintenanceSlot.InvisibleArrow();
        }
    }

    public void LoadView()
    {
        Start();
        // Arrows are made invisible before the panels are refilled, so none stays visible from an
        // earlier selection.
        InvisibleAllMaintenanceArrows();
        ui.Specs.InitSpecs(_currentSpaceShip);

        // The back button appears only when the previous view is listed in ListViewBackButton. In
        // that case the main buttons are hidden, so the back button is the only way out.
        if (ListViewBackButton.Contains(View.Instance.PreviousView))
        {
            ui.BackButton.gameObject.SetActive(true);
            MainView.Instance.HideButtons();
        }
        else
        {
            ui.BackButton.gameObject.SetActive(false);
            MainView.Instance.ShowButtons();
        }

        // Each slot has two icons, filled from the entries whose Maintenance matches the slot, in
        // list order. Hidden entries still use up an index. Example: if entry 0 is hidden and
        // entry 1 is visible, icon 0 is off and icon 1 shows. With three entries, the third is
        // ignored.
        foreach (MaintenanceSlot maintenanceSlot in ui.ListMaintenanceSlot)
        {
            List<ResourceMaintenance> listResourceMaintenance = GameplayManager.Instance.Player.SpaceShip.ListResourceMaintenance.FindAll(r => r.Maintenance == maintenanceSlot.SpaceShipResource);

            for (int i = 0; i < 2; i++)
            {
                if (i < listResourceMaintenance.Count && !listResourceMaintenance[i].Hide)
                {
                    maintenanceSlot.ui.ResourceIcons[i].gameObject.SetActive(true);
                    maintenanceSlot.ui.ResourceIcons[i].sprite = Data.Instance.Resources.Find(r => r.Type == listResourceMaintenance[i].Resource).IconMaintenance;
                }
                else
                {
                    maintenanceSlot.ui.ResourceIcons[i].gameObject.SetActive(false);
                }
            }
        }

        // On game over the screen becomes read-only. Maintenance and technology are hidden, item
        // movement is locked, and the galaxy layers are switched off.
        if (GameplayManager.Instance.Player.GameOver != GameOverType.None)
        {
            View.Instance.SpaceShipPanelView.gameObject.SetActive(true);
            ui.BackButton.gameObject.SetActive(true);
            ui.ButtonTechnology.gameObject.SetActive(false);
            ui.Maintenance.gameObject.SetActive(false);
            ui.Specs.transform.position = new Vector3(ui.Specs.transform.position.x, 0);

            // Locking movement disables the main buttons through the setter, so the back button is
            // switched on again right after.
            View.Instance.SpaceShipView.CanMoveResourceItem = false;
            MainView.Instance.ChangeButtonState(Instance.ui.BackButton, true);
            View.Instance.GalaxyDots.gameObject.SetActive(false);
            View.Instance.GalaxyObjectives.gameObject.SetActive(false);
            View.Instance.GalaxyMoveable.gameObject.SetActive(false);
            View.Instance.GalaxyRange.gameObject.SetActive(false);
            View.Instance.GalaxyInput.gameObject.SetActive(false);
            View.Instance.GalaxyStars.gameObject.SetActive(false);
        }
    }

    public void DropResource()
    {
        // The lock is released before the null check, so confirming with nothing selected still
        // undoes ShowPopupDrop.
        View.Instance.SpaceShipView.CanMoveResourceItem = true;
		
        if (GameplayManager.Instance.SelectedResourceItem == null)
        {
            return;
        }

        SoundReference.Instance.PlayProbe();

        if (GameplayManager.Instance.SelectedResourceItem.Resource.Type == Assets.Code.Model.ResourceType.Human)
        {
            AchievementManager.Instance.UnlockAchievement(AchievementType.JettisonHumans);
        }

        // The item is destroyed before the reference is cleared. Nothing else ever sees a
        // selection that points to a destroyed item.
        GameplayManager.Instance.SelectedResourceItem.Destroy();
        GameplayManager.Instance.SelectedResourceItem = null;

        HideAllMaintenanceArrows();
    }

    /// <summary>
    /// Splits the selected stack in two. The original keeps PopupSplit.LeftPart and returns to its
    /// slot, and a new item holding RightPart is created in the first empty slot. Example: with
    /// LeftPart 3 and RightPart 5, the selected item becomes 3 and the new item 5.
    /// </summary>
    public void SplitResource()
    {
        if (GameplayManager.Instance.SelectedResourceItem == null)
        {
            return;
        }

        EmptySlot emptySlot = GameplayManager.Instance.SelectedResourceItem.ParentSlot.SpaceShip.GetEmptySlot();

        // With no empty slot nothing happens: the selection stays and item movement stays locked.
        if (emptySlot != null)
        {
            Transform resourceItemTransform = Instantiate(RenderingReference.Instance.PrefabResourceItem, emptySlot.transform.position, Quaternion.identity);
            ResourceItem resourceItem = resourceItemTransform.GetComponent<ResourceItem>(); 
            resourceItemTransform.SetParent(emptySlot.transform);
            // The scale is reset after reparenting, so the new item matches the slot scale instead
            // of keeping the prefab's world scale.
            resourceItemTransform.localScale = Vector3.one;
            resourceItem.Init(emptySlot, GameplayManager.Instance.SelectedResourceItem.Resource.Type, ui.PopupSplit.RightPart);
            GameplayManager.Instance.SelectedResourceItem.NewQuantity(ui.PopupSplit.LeftPart);
            GameplayManager.Instance.SelectedResourceItem.MoveToParent();
            GameplayManager.Instance.SelectedResourceItem = null;
            View.Instance.SpaceShipView.CanMoveResourceItem = true;
        }
    }

    public void ShowPopupDrop()
    {
        CanMoveResourceItem = false;
        ui.PopupDrop.Show();
    }

    public void ShowPopupSplit()
    {
        CanMoveResourceItem = false;
        ui.PopupSplit.Show();
    }

    public void ShowPopupSplitOrDrop()
    {
        CanMoveResourceItem = false;
        ui.PopupSplitOrDrop.Show();
    }

    public void DeselectResourceItem()
    {
        if (GameplayManager.Instance.SelectedResourceItem != null)
        {
            HideAllMaintenanceArrows();
            GameplayManager.Instance.SelectedResourceItem.HideDropIcon();
            GameplayManager.Instance.SelectedResourceItem.MoveToParent();
            GameplayManager.Instance.SelectedResourceItem = null;
        }

        View.Instance.SpaceShipView.CanMoveResourceItem = true;
    }

    public void RepairBrokenSlot()
    {
        // Repairs through the ship that owns GameplayManager.CurrentEmptySlot, not through the
        // cached _currentSpaceShip.
        GameplayManager.Instance.CurrentEmptySlot.SpaceShip.RepairSlot();
    }

    /// <summary>
    /// Looks up the SpaceShips entry for the type and instantiates both of its prefabs. The full
    /// model goes under ui.Models and the mini model under MiniSpaceShipView, and SetParent with
    /// false keeps each prefab's local placement. If no entry matches, Find returns null and the
    /// access throws.
    /// </summary>
    public SpaceShip CreateSpaceShip(SpaceShipType spaceShipType, out SpaceShip miniSpaceShip)
    {
        Transform prefabSpaceShip = Data.Instance.SpaceShips.Find(s => s.Type == spaceShipType).PrefabSpaceShip;
        Transform prefabMiniSpaceShip = Data.Instance.SpaceShips.Find(s => s.Type == spaceShipType).PrefabMiniSpaceShip;

        Transform transformSpaceShip = Instantiate(prefabSpaceShip);
        transformSpaceShip.SetParent(ui.Models, false);
        Transform transformMiniSpaceShip = Instantiate(prefabMiniSpaceShip);
        transformMiniSpaceShip.SetParent(View.Instance.MiniSpaceShipView, false);
        miniSpaceShip = transformMiniSpaceShip.GetComponent<SpaceShip>();

        return transformSpaceShip.GetComponent<SpaceShip>();
    }

    public void DestroySpaceShip(SpaceShipType spaceShipType)
    {
        // Destroy only takes effect at the end of the frame, so childCount and the indices stay
        // stable while the loop runs. Every matching child is removed, not just the first one.
        for (int i = 0; i < View.Instance.SpaceShipModelsView.childCount; i++)
        {
            Transform spaceShipTransform = View.Instance.SpaceShipModelsView.GetChild(i);
            SpaceShip spaceShip = spaceShipTransform.GetComponent<SpaceShip>();

            if (spaceShip.Type == spaceShipType)
            {
                Destroy(spaceShip.gameObject);
            }
        }
    }
}
