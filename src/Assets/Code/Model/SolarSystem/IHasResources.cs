using System.Collections.Generic;
using Assets.Code.Utils;

namespace Assets.Code.Model.SolarSystem
{
	/// <summary>
	/// A spatial object that can be drilled or probed.
	/// </summary>
	public interface IHasResources
	{
		List<ResourceQuantity> ListResourceQuantity { get; set; }
	}
}
