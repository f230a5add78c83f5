using Assets.Code.Model.SolarSystem;

/// <summary>
/// Probing a gas planet (hydrogen probe) or a star (ultraprobe), as DrillView mines.
/// </summary>
public class ProbeView : DrillView
{
	protected override TechnologyType Technology
	{
		get
		{
			return GameplayManager.Instance.Player.SelectedSpatialObjectInfo.Type == SpatialObjectType.Star
				? TechnologyType.Ultraprobe
				: TechnologyType.HydrogenProbe;
		}
	}

	public void ShowPopupProbe(Panel panel)
	{
		ShowPopupDrill(panel);
	}

	protected override void PlaySound()
	{
		SoundReference.Instance.PlayProbe();
	}
}
