namespace Assets.Code.Model.SolarSystem
{
	public class SpaceStationInfo : SpatialObjectInfo
	{
		public SpaceStationInfo()
		{
			Type = SpatialObjectType.SpaceStation;
		}

		/// <summary>
		/// The gauge the station refills.
		/// </summary>
		public SpaceShipResourceType TypeJauge;
	}
}
