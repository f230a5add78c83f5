/*
 * Handles the space station screen. Entering it unlocks an achievement, and delivering refills the
 * gauge named by the selected station's TypeJauge with 100 through GameplayManager. The LegacyRed
 * view opens the first time a legacy station delivers, and the player's IsLegacyRedViewed flag
 * keeps it from opening again.
 */
using UnityEngine;
using Assets.Code.Model;
using Assets.Code.Model.SolarSystem;

public class SpaceStationView : MonoBehaviour
{
    
    public void LoadView()
	{
		AchievementManager.Instance.UnlockAchievement(AchievementType.EnterSpaceStation);
    }

    public void DeliverRessource()
    {
        SoundReference.Instance.PlayTouchCube();
        // The selected object is cast to SpaceStationInfo each time. Any TypeJauge other than
        // fuel, oxygen or hull only plays the sound.
        if (((SpaceStationInfo)GameplayManager.Instance.Player.SelectedSpatialObjectInfo).TypeJauge == SpaceShipResourceType.Fuel)
        {
            GameplayManager.Instance.ChangeFuel(100, true);
        }
        else if (((SpaceStationInfo)GameplayManager.Instance.Player.SelectedSpatialObjectInfo).TypeJauge == SpaceShipResourceType.Oxygen)
        {
            GameplayManager.Instance.ChangeOxygen(100, true);
        }
        else if (((SpaceStationInfo)GameplayManager.Instance.Player.SelectedSpatialObjectInfo).TypeJauge == SpaceShipResourceType.Hull)
        {
            GameplayManager.Instance.ChangeHull(100, true);
        }

        if (GameplayManager.Instance.Player.SelectedSpatialObjectInfo.Type == SpatialObjectType.SpaceStationLegacy && !GameplayManager.Instance.Player.IsLegacyRedViewed)
        {
            GameplayManager.Instance.Player.IsLegacyRedViewed = true;
            View.Instance.InstantiateView(RenderingReference.Instance.PrefabLegacyRed, true);
        }
    }
}
