/*
 * Builds one TechnologyBar under ui.Panel for each technology the player knows, in the order of
 * the player's list. It refreshes every bar each time the popup is shown. CreateTechnologyBar
 * makes the bars for the whole known list, and AddTechnologyBar appends one more. Both fill
 * ui.TechnologyBar, the list RefreshBars walks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The technologies the player can build: one bar per known technology, in the order learnt.
/// </summary>
public class PopupTechnology : Popup
{
	[Serializable]
	public class UI
	{
		public List<TechnologyBar> TechnologyBar = new List<TechnologyBar>();
		public Transform Panel;
		public TechnologyBar PrefabTechnologyBar;
	}

	public UI ui;

	public IEnumerator CreateTechnologyBar()
	{
		foreach (TechnologyType technologyType in GameplayManager.Instance.Player.ListKnownTechnologies)
		{
			AddTechnologyBar(technologyType);
		}
		yield return null;
	}

	public void AddTechnologyBar(TechnologyType technologyType)
	{
		TechnologyBar technologyBar = Instantiate(ui.PrefabTechnologyBar);
		technologyBar.transform.SetParent(ui.Panel, false);
		technologyBar.Init(Data.Instance.Technologies.Find(t => t.Type == technologyType));
		ui.TechnologyBar.Add(technologyBar);
	}

	public override void Show()
	{
		base.Show();
		// Refreshed on every showing, so the bars match the current game state.
		RefreshBars();
	}

	public void RefreshBars()
	{
		foreach (TechnologyBar technologyBar in ui.TechnologyBar)
		{
			technologyBar.Refresh();
		}
	}
}
