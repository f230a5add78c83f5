using System;
using System.Collections.Generic;
using Assets.Code.Utils;
using UnityEngine;

/// <summary>
/// The resources found by the last search (GameplayManager.ListResourceFound), in slots outside
/// the ship, beside the ship's cargo. The player sends them to the cargo one by one (their
/// contextual menu) or all at once (TakeAll); what is left is lost on leaving.
/// </summary>
public class ResourceFoundView : MonoBehaviour
{
	[Serializable]
	public class UI
	{
		/// <summary>
		/// EmptySlots whose SpaceShip is null.
		/// </summary>
		public List<EmptySlot> ListEmptySlot;
	}

	public static ResourceFoundView Instance;
	public UI ui;

	public void OnEnable()
	{
		Instance = this;
	}

	public void LoadView()
	{
		View.Instance.SpaceShipView.ShowOnlyCargoWithAnimation();

		List<ResourceQuantity> listResourceFound = GameplayManager.Instance.ListResourceFound;
		for (int i = 0; i < listResourceFound.Count && i < ui.ListEmptySlot.Count; i++)
		{
			EmptySlot emptySlot = ui.ListEmptySlot[i];
			Transform resourceItemTransform = Instantiate(RenderingReference.Instance.PrefabResourceItem, emptySlot.transform.position, Quaternion.identity);
			resourceItemTransform.SetParent(emptySlot.transform);
			resourceItemTransform.localScale = Vector3.one;
			resourceItemTransform.GetComponent<ResourceItem>().Init(emptySlot, listResourceFound[i].ResourceType, listResourceFound[i].Tons);
		}
	}

	/// <summary>
	/// What does not fit in the cargo stays here.
	/// </summary>
	public void TakeAll()
	{
		SoundReference.Instance.PlayGrabResource();
		foreach (EmptySlot emptySlot in ui.ListEmptySlot)
		{
			if (emptySlot.transform.childCount > 0)
			{
				ResourceItem resourceItem = emptySlot.transform.GetChild(0).GetComponent<ResourceItem>();
				int tonsLeft = GameplayManager.Instance.Player.SpaceShip.AddResource(resourceItem.Resource.Type, resourceItem.Tons, true);
				if (tonsLeft > 0)
				{
					resourceItem.NewQuantity(tonsLeft);
				}
				else
				{
					resourceItem.Destroy();
				}
			}
		}
	}

	public void UnloadView()
	{
		foreach (EmptySlot emptySlot in ui.ListEmptySlot)
		{
			if (emptySlot.transform.childCount > 0)
			{
				emptySlot.transform.GetChild(0).GetComponent<ResourceItem>().Destroy();
			}
		}

		// Puts the ship view back as a whole before hiding it, for its next showing.
		View.Instance.SpaceShipView.Show();
		View.Instance.SpaceShipView.Hide();
	}
}
