/*
 * Marks a solar-system position as a JA station, adding no data beyond its type.
 */
namespace Assets.Code.Model.SolarSystem
{
	public class JAStationInfo : SpatialObjectInfo
	{
		public JAStationInfo()
		{
			Type = SpatialObjectType.JAStation;
		}
	}
}
