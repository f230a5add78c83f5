/*
 * Describes a system's star, giving it a resource list so it can be drilled or probed.
 */
using System.Collections.Generic;
using Assets.Code.Utils;

namespace Assets.Code.Model.SolarSystem
{
	public class StarInfo : SpatialObjectInfo, IHasResources
	{
		public StarInfo()
		{
			Type = SpatialObjectType.Star;
		}

		public List<ResourceQuantity> ListResourceQuantity { get; set; }
	}
}
