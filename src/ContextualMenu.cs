/*
 * Drives a pop-up menu of actions for one resource item or one technology item in the ship screen.
 * The two Show methods pick which buttons are visible and record the target item: a resource goes
 * into GameplayManager's SelectedResourceItem, and a technology goes into a private field. The
 * public button handlers then act on that target. While the menu is open, dragging resource items
 * is blocked; the handlers, or a press outside the menu, turn dragging back on. Closing has two
 * steps: HideContextualMenu plays the "Hide" animation, and Hide deactivates the object.
 */
using Assets.Code.Model;
using UnityEngine;
using UnityEngine.UI;

public class ContextualMenu : MonoBehaviour
{
    /// <summary>
    /// Serialized groups of button references, so they can be wired in the inspector.
    /// </summary>
    [System.Serializable]
    public class UIResource
    {
        public RectTransform UseFuelButton;
        public RectTransform UseOxygenButton;
        public RectTransform UseHullButton;
        public RectTransform SendToCargoButton;
        public RectTransform SplitButton;
    }

    [System.Serializable]
    public class UITechnology
    {
        public RectTransform RepairButton;
        public RectTransform RepairOmegaButton;
        /// <summary>
        /// Each icon and text array holds one entry per repair requirement, by position. The Show
        /// method always touches indexes 0 and 1, so each array needs at least two entries.
        /// </summary>
        public Image[] ResourceRepairIcon;
        public Text[] ResourceRepairText;
        public Image[] ResourceDismantleIcon;
        public Text[] ResourceDismantleText;
    }
    public Animator Animator;
    public UIResource uiResource;
    public UITechnology uiTechnology;

    /// <summary>
    /// Target of the technology handlers below. It stays set after the menu closes and is replaced
    /// on the next ShowContextualMenuTechnology.
    /// </summary>
    private TechnologyItem _technologyItem;


    /// <summary>
    /// This check runs every frame. A touch counts for as long as a finger is down, so a press
    /// outside the menu closes it and sets CanMoveResourceItem to true. It also clears the selected
    /// resource.
    /// </summary>
    private void Update()
    {
        if (Input.GetMouseButtonDown(0) || Input.GetMouseButtonDown(1) || Input.touchCount > 0)
        {
            RectTransform rectTransform = GetComponent<RectTransform>();
            // The hit test is done in the GUI camera's screen space against this menu's own rect.
            if (!RectTransformUtility.RectangleContainsScreenPoint(rectTransform, Input.mousePosition, View.Instance.CameraGUI))
            {
                HideContextualMenu(true);
            }
        }
    }

    public void ShowContextualMenuResource(ResourceItem resourceItem)
    {
        gameObject.SetActive(true);

        Animator.Play("Show");

        // Blocks dragging while the menu is up. The handlers and HideContextualMenu(true) unblock
        // it.
        View.Instance.SpaceShipView.CanMoveResourceItem = false;


        GameplayManager.Instance.SelectedResourceItem = resourceItem;
        Resource resource = resourceItem.Resource;

        // The use buttons appear only in the ship view. Each one appears only if the ship's
        // maintenance list pairs this resource type with that maintenance kind.
        if (View.Instance.CurrentView == View.Instance.SpaceShipView.transform)
        {
            // Fuel button
            uiResource.UseFuelButton.gameObject.SetActive(GameplayManager.Instance.Player.SpaceShip.ListResourceMaintenance.Exists(rm => rm.Resource == resource.Type && rm.Maintenance == SpaceShipResourceType.Fuel));

            // Oxygen button
            uiResource.UseOxygenButton.gameObject.SetActive(GameplayManager.Instance.Player.SpaceShip.ListResourceMaintenance.Exists(rm => rm.Resource == resource.Type && rm.Maintenance == SpaceShipResourceType.Oxygen));

            // Hull button
            uiResource.UseHullButton.gameObject.SetActive(GameplayManager.Instance.Player.SpaceShip.ListResourceMaintenance.Exists(rm => rm.Resource == resource.Type && rm.Maintenance == SpaceShipResourceType.Hull));
        }
        else
        {
            uiResource.UseFuelButton.gameObject.SetActive(false);

            uiResource.UseOxygenButton.gameObject.SetActive(false);

            uiResource.UseHullButton.gameObject.SetActive(false);
        }
        // Send to cargo button
        if (resourceItem.ParentSlot.SpaceShip == null)
        {
            uiResource.SendToCargoButton.gameObject.SetActive(true);
        }
        else
        {
            uiResource.SendToCargoButton.gameObject.SetActive(false);
        }

        bool canSplit = false;
        // Splitting needs more than one ton and a free slot on the item's ship. For example, an
        // item of 1 ton is never split, and neither is an item of 5 tons on a full ship.
        if (resourceItem.Tons > 1 && resourceItem.ParentSlot.SpaceShip != null)
        {
            EmptySlot emptySlot = resourceItem.ParentSlot.SpaceShip.GetEmptySlot();
            if (emptySlot != null)
            {
                canSplit = true;
            }
        }
        uiResource.SplitButton.gameObject.SetActive(canSplit);
    }

    public void ShowContextualMenuTechnology(TechnologyItem technologyItem)
    {
        gameObject.SetActive(true);

        Animator.Play("Show");

        _technologyItem = technologyItem;
        Technology technology = technologyItem.Technology;

        // Repair choices are offered only for a broken technology. A working one gets both repair
        // buttons hidden.
        if (!technologyItem.IsWorking)
        {
            uiTechnology.ResourceRepairIcon[0].gameObject.SetActive(false);
            uiTechnology.ResourceRepairIcon[1].gameObject.SetActive(false);
            // Counts the requirements the ship can cover. Only those requirements get their icon
            // shown, at the same index as in ToRepair.
            int iResourceAvailableForRepair = 0;

            for (int i = 0; i < technology.ToRepair.Count; i++)
            {
                Resource resource = Data.Instance.Resources.Find(r => r.Type == technology.ToRepair[i].ResourceType);
                // Vérifie si les ressources pour la réparation sont disponible
                if (_technologyItem.ParentSlot.SpaceShip.HasResourceQuantity(technology.ToRepair[i].ResourceType, technology.ToRepair[i].Quantity))
                {
                    iResourceAvailableForRepair++;
                    uiTechnology.RepairButton.gameObject.SetActive(true);

                    uiTechnology.ResourceRepairIcon[i].sprite = resource.IconBuild;
                    uiTechnology.ResourceRepairText[i].text = technology.ToRepair[i].Quantity.ToString();

                    uiTechnology.ResourceRepairIcon[i].gameObject.SetActive(true);
                }
            }
            // The button needs just one covered requirement, not all of them. For example, with
            // two requirements and only the first in the hold, icon 0 and the button show, and
            // icon 1 stays hidden.
            if (iResourceAvailableForRepair > 0)
            {
                uiTechnology.RepairButton.gameObject.SetActive(true);
            }
            else
            {
                uiTechnology.RepairButton.gameObject.SetActive(false);
            }

            // Si le vaisseau a de l'oméga dans sa soute
            if (_technologyItem.ParentSlot.SpaceShip.HasResourceQuantity(ResourceType.Omega, 1))
            {
                uiTechnology.RepairOmegaButton.gameObject.SetActive(true);
                uiTechnology.RepairOmegaButton.GetComponent<SizeFitter>().UpdateSize();
            }
            else
            {
                uiTechnology.RepairOmegaButton.gameObject.SetActive(false);
            }
        }
        else
        {
            uiTechnology.RepairButton.gameObject.SetActive(false);
            uiTechnology.RepairOmegaButton.gameObject.SetActive(false);
        }

        // Both dismantle icons are reset first. Then one icon is shown per ToScavenge entry, so a
        // technology with one entry leaves icon 1 hidden.
        uiTechnology.ResourceDismantleIcon[0].gameObject.SetActive(false);
        uiTechnology.ResourceDismantleIcon[1].gameObject.SetActive(false);
        for (int i = 0; i < technology.ToScavenge.Count; i++)
        {
            Resource resource = Data.Instance.Resources.Find(r => r.Type == technology.ToScavenge[i].ResourceType);

            uiTechnology.ResourceDismantleIcon[i].gameObject.SetActive(true);
            uiTechnology.ResourceDismantleIcon[i].sprite = resource.IconBuild;
            uiTechnology.ResourceDismantleText[i].text = technology.ToScavenge[i].Quantity.ToString();
        }
    }

    /// <summary>
    /// The default of false keeps dragging blocked and keeps SelectedResourceItem, so a button
    /// handler called alongside can still use it. Passing true unblocks dragging and drops the
    /// selection. The object stays active here, and only Hide deactivates it.
    /// </summary>
    public void HideContextualMenu(bool canMoveResourceItem = false)
    {
        View.Instance.SpaceShipView.CanMoveResourceItem = canMoveResourceItem;

        if (canMoveResourceItem)
        {
            GameplayManager.Instance.SelectedResourceItem = null;
        }
        Animator.Play("Hide");
    }

    /// <summary>
    /// Deactivates the menu outright, unlike HideContextualMenu, which only starts the animation.
    /// </summary>
    public void Hide()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Uses slot 0 of ListMaintenanceSlot, against 1 for oxygen and 2 for hull. CurrentEmptySlot is
    /// assigned before StartMaintenance runs. The selection is cleared only after the calls that go
    /// through it.
    /// </summary>
    public void UseForFuel()
    {
        GameplayManager.Instance.SelectedResourceItem.transform.SetParent(View.Instance.SpaceShipMovingResourceItemView);
        GameplayManager.Instance.CurrentEmptySlot = View.Instance.SpaceShipView.ui.ListMaintenanceSlot[0];
        GameplayManager.Instance.SelectedResourceItem.StartMaintenance();
        GameplayManager.Instance.SelectedResourceItem = null;
    }


    public void UseForOxygen()
    {
        GameplayManager.Instance.SelectedResourceItem.transform.SetParent(View.Instance.SpaceShipMovingResourceItemView);
        GameplayManager.Instance.CurrentEmptySlot = View.Instance.SpaceShipView.ui.ListMaintenanceSlot[1];
        GameplayManager.Instance.SelectedResourceItem.StartMaintenance();
        GameplayManager.Instance.SelectedResourceItem = null;
    }

    public void UseForHull()
    {
        GameplayManager.Instance.SelectedResourceItem.transform.SetParent(View.Instance.SpaceShipMovingResourceItemView);
        GameplayManager.Instance.CurrentEmptySlot = View.Instance.SpaceShipView.ui.ListMaintenanceSlot[2];
        GameplayManager.Instance.SelectedResourceItem.StartMaintenance();
        GameplayManager.Instance.SelectedResourceItem = null;
    }

    /// <summary>
    /// Dragging is unblocked before the null check, so it is restored even when nothing is
    /// selected.
    /// </summary>
    public void SendToCargo()
    {
        View.Instance.SpaceShipView.CanMoveResourceItem = true;

        if (GameplayManager.Instance.SelectedResourceItem == null)
        {
            return;
        }
        // Recherche un slot disponible
        EmptySlot emptySlot = GameplayManager.Instance.Player.SpaceShip.GetResourceItemForNewResource(GameplayManager.Instance.SelectedResourceItem.Resource.Type);
        // If no slot fits this resource type, the item stays where it was. The selection is still
        // cleared below.
        if (emptySlot != null)
        {
            // Si un slot disponible a été trouver on déplace la resource
            GameplayManager.Instance.SelectedResourceItem.EmptySlotTool = GameplayManager.Instance.SelectedResourceItem.ParentSlot;
            GameplayManager.Instance.SelectedResourceItem.transform.SetParent(View.Instance.SpaceShipMovingResourceItemView);

            // On défini le nouveau slot comme étant le slot parent
            GameplayManager.Instance.SelectedResourceItem.ChangeParent(emptySlot, true);

            // On déplace la ressources vers le nouveau slot
            GameplayManager.Instance.SelectedResourceItem.MoveToParent();
        }
        GameplayManager.Instance.SelectedResourceItem = null;
    }

    /// <summary>
    /// IsWorking is not checked here. The repair button is only made visible for a technology that
    /// is not working.
    /// </summary>
    public void RepareTechnology()
    {
        View.Instance.SpaceShipView.CanMoveResourceItem = true;

        _technologyItem.ParentSlot.SpaceShip.RepareTechnology(_technologyItem);

        // "repairCompleted" is passed as a key to ShowPopup, and it is shown whatever
        // RepareTechnology did.
        View.Instance.ShowPopup("repairCompleted", null, TextAnchor.UpperCenter);
    }

    public void RepareTechnologyWithOmega()
    {
        View.Instance.SpaceShipView.CanMoveResourceItem = true;

        _technologyItem.ParentSlot.SpaceShip.RepareTechnologyWithOmega(_technologyItem);

        View.Instance.ShowPopup("repairCompleted", null, TextAnchor.UpperCenter);
    }

    /// <summary>
    /// Dismantling a SpaceFolder also unlocks its achievement before the item is destroyed with
    /// false.
    /// </summary>
    public void DismantleTechnology()
    {
        if (_technologyItem.Technology.Type == TechnologyType.SpaceFolder)
        {
            AchievementManager.Instance.UnlockAchievement(AchievementType.DismantleSpaceFolder);
        }
        View.Instance.SpaceShipView.CanMoveResourceItem = true;

        SoundReference.Instance.PlayDismontle();

        _technologyItem.Destroy(false);
    }

    /// <summary>
    /// Opens the options pop-up for the technology recorded by the last
    /// ShowContextualMenuTechnology.
    /// </summary>
    public void ShowTechnologyInformations()
    {
        View.Instance.SpaceShipView.CanMoveResourceItem = true;
        View.Instance.PopupTechnologyOptions.Show(_technologyItem);
    }
}
