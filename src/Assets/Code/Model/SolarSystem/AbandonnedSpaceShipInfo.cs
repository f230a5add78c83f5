using System.Collections.Generic;

namespace Assets.Code.Model.SolarSystem
{
	public class AbandonnedSpaceShipInfo : SpatialObjectInfo
	{
		public AbandonnedSpaceShipInfo()
		{
			Type = SpatialObjectType.AbandonnedSpaceShip;
		}

		public SpaceShipType SpaceShipType;
		/// <summary>
		/// The derelict's slots (ResourceItem, TechnologyItem, BrokenSlotItem), each with its IndexSlot.
		/// </summary>
		public List<SlotItem> ListSlotItem;
		public int Fuel;
		public int Oxygen;
		public int Hull;
		/// <summary>
		/// Set once the player has boarded it.
		/// </summary>
		public bool IsUsed;
		public bool IsViewed;
	}
}
