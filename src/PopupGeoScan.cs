/*
 * Fills the geo-scan popup when it is shown, from the player's currently selected spatial object.
 * Each resource with a positive tonnage takes the next icon slot, with "-" in red below 11 tons
 * and "+" in green otherwise. The remaining icon slots are hidden. The anomaly panel shows only
 * for a selected planet that has an artifact, and each Show unlocks the ScanAPlanet achievement.
 */
using Assets.Code.Model.SolarSystem;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PopupGeoScan : Popup
{
    [System.Serializable]
    public class UI
    {
        public List<Image> ResourceIcon;
        public List<Text> ResourceValue;
        public RectTransform PanelAnomaly;
    }

    public PopupGeoScan.UI ui;

    public override void Show()
    {
        base.Show();

        // The explicit cast throws InvalidCastException if the selected object does not implement
        // IHasResources.
        IHasResources hasResources = (IHasResources)GameplayManager.Instance.Player.SelectedSpatialObjectInfo;

        // i counts filled slots apart from the source index, so zero-ton entries leave no gaps:
        // tons of [0, 12, 5] fill slot 0 with "+" and slot 1 with "-".
        int i = 0;
        for (int iResourceQuantity = 0; iResourceQuantity < hasResources.ListResourceQuantity.Count; iResourceQuantity++)
        {
            var resourceQuantity = hasResources.ListResourceQuantity[iResourceQuantity];
            if (resourceQuantity.Tons > 0)
            {
                Resource resource = Data.Instance.Resources.Find(r => r.Type == resourceQuantity.ResourceType);
                // The icon and value lists need at least as many entries as there are resources
                // with positive tonnage.
                this.ui.ResourceIcon[i].gameObject.SetActive(true);
                this.ui.ResourceIcon[i].sprite = resource.IconBuild;
                // 10 tons shows "-" and 11 tons shows "+".
                if(resourceQuantity.Tons < 11)
                {
                    this.ui.ResourceValue[i].text = "-";
                    this.ui.ResourceValue[i].color = RenderingReference.Instance.Red;
                }
                else
                {
                    this.ui.ResourceValue[i].text = "+";
                    this.ui.ResourceValue[i].color = RenderingReference.Instance.Green;
                }
                i++;
            }
        }

        // Continues from the first unfilled slot and hides the icons that are left over from an
        // earlier scan.
        for (; i < ui.ResourceIcon.Count; i++)
        {
            this.ui.ResourceIcon[i].gameObject.SetActive(false);
        }

        // The as cast yields null for anything other than a planet, and the anomaly panel is then
        // hidden.
        PlanetInfo planetInfo = GameplayManager.Instance.Player.SelectedSpatialObjectInfo as PlanetInfo;
        if (planetInfo != null)
        {
            this.ui.PanelAnomaly.gameObject.SetActive(planetInfo.HasArtifact);
        }
        else
        {
            this.ui.PanelAnomaly.gameObject.SetActive(false);
        }

        AchievementManager.Instance.UnlockAchievement(AchievementType.ScanAPlanet);
    }
}
