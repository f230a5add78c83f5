using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Information on the selected star: its travel costs, and within telescope range its kind and
/// enemies. The travel button, within space-folder range only, calls Travel.
/// </summary>
public class PopupStar : Popup
{
	[Serializable]
	public class UI
	{
		public Text FuelText;
		public Text OxygenText;
		public Transform Information;
		public Image StarImage;
		public Transform EnemyIcon;
		public Button TravelButton;
	}

	public UI ui;

	public void Show(bool showTravelButton, bool isInTelescopeRange)
	{
		Star star = GameplayManager.Instance.Player.SelectedStar;
		// The costs are those AbstractTravelToSelectesStar computes.
		float distanceStarToStar = Constant.DistanceToFuel * Vector3.Distance(GameplayManager.Instance.Player.CurrentStar.transform.position, star.transform.position);
		ui.FuelText.text = GameplayManager.Instance.ComputeFuelConsumptionTravelToStar(distanceStarToStar).ToString();
		ui.OxygenText.text = GameplayManager.Instance.ComputeOxygenConsumptionTravelToStar(distanceStarToStar).ToString();

		ui.Information.gameObject.SetActive(isInTelescopeRange);
		ui.StarImage.sprite = Data.Instance.SolarSystems.Find(ss => ss.Type == star.Type).Icon;
		ui.EnemyIcon.gameObject.SetActive(star.HasEnemies());
		ui.TravelButton.gameObject.SetActive(showTravelButton || (DebugMode.Instance != null && DebugMode.Instance.TravelOutsideSpaceFolder));

		Show();
	}

	public void Travel()
	{
		Hide();
		GalaxyView.Instance.AbstractTravelToSelectesStar();
	}
}
