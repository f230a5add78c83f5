namespace Assets.Code.Model.SolarSystem
{
	/// <summary>
	/// What a star holds at one position of its solar system. Index is the position in
	/// Star.ListSpatialObjectInfos (set by Star.AddSpatialObjectInfo).
	/// </summary>
	public abstract class SpatialObjectInfo
	{
		public int Index;
		public SpatialObjectType Type;
	}
}
