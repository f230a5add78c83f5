/*
 * Lists the eight kinds of spatial object a star's system holds.
 */
namespace Assets.Code.Model.SolarSystem
{
	public enum SpatialObjectType
	{
		Star,
		TerrestrialPlanet,
		GasPlanet,
		GardenPlanet,
		SpaceStation,
		SpaceStationLegacy,
		JAStation,
		AbandonnedSpaceShip
	}
}
