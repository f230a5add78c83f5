using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A technology of PopupTechnology with its build costs. Building takes a free slot of the
/// player's ship and pays the costs.
/// </summary>
public class TechnologyBar : MonoBehaviour
{
	[Serializable]
	public class UI
	{
		public Text Name;
		public Button BuildButton;
		public Button DescriptionButton;
		/// <summary>
		/// One per cost: an Image for the resource icon with a Text child for the quantity.
		/// </summary>
		public List<Transform> ResourceQuantities;
	}

	public UI ui;
	public TechnologyType TechnologyType;

	private Technology _technology;

	public void Init(Technology technology)
	{
		_technology = technology;
		TechnologyType = technology.Type;
		ui.Name.text = LanguageDictionary.Instance.GetTechnologyName(technology.abbreviation);

		for (int i = 0; i < ui.ResourceQuantities.Count; i++)
		{
			ui.ResourceQuantities[i].gameObject.SetActive(i < technology.ToBuild.Count);
			if (i < technology.ToBuild.Count)
			{
				ResourceCost resourceCost = technology.ToBuild[i];
				ui.ResourceQuantities[i].GetComponent<Image>().sprite = Data.Instance.Resources.Find(r => r.Type == resourceCost.ResourceType).IconBuild;
				ui.ResourceQuantities[i].GetComponentInChildren<Text>(true).text = resourceCost.Quantity.ToString();
			}
		}

		// Bars are made at run time, so their buttons are wired here.
		ui.BuildButton.onClick.AddListener(Build);
		ui.DescriptionButton.onClick.AddListener(ShowDescription);
	}

	public void Refresh()
	{
		SpaceShip spaceShip = GameplayManager.Instance.Player.SpaceShip;
		ui.BuildButton.interactable = spaceShip.GetEmptySlot() != null
			&& _technology.ToBuild.TrueForAll(c => spaceShip.HasResourceQuantity(c.ResourceType, c.Quantity));
	}

	public void Build()
	{
		SpaceShip spaceShip = GameplayManager.Instance.Player.SpaceShip;
		EmptySlot emptySlot = spaceShip.GetEmptySlot();

		foreach (ResourceCost resourceCost in _technology.ToBuild)
		{
			spaceShip.LoseResource(resourceCost.ResourceType, resourceCost.Quantity);
		}

		Transform technologyItemTransform = Instantiate(RenderingReference.Instance.PrefabTechnologyItem, emptySlot.transform.position, Quaternion.identity);
		technologyItemTransform.SetParent(emptySlot.transform);
		technologyItemTransform.localScale = Vector3.one;
		TechnologyItem technologyItem = technologyItemTransform.GetComponent<TechnologyItem>();
		technologyItem.Init(_technology, emptySlot);
		technologyItem.SetWorking();

		SoundReference.Instance.PlayCraft();
		View.Instance.PopupTechnology.RefreshBars();
	}

	public void ShowDescription()
	{
		View.Instance.ShowPopup(LanguageDictionary.Instance.GetTechnologyDesc(_technology.abbreviation));
	}
}
