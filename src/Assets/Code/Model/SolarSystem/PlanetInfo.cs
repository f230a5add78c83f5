using System.Collections.Generic;
using Assets.Code.Utils;
using UnityEngine;

namespace Assets.Code.Model.SolarSystem
{
	public class PlanetInfo : SpatialObjectInfo, IHasResources
	{
		public PlanetInfo()
		{
		}

		public PlanetInfo(SpatialObjectType type)
		{
			Type = type;
		}

		public List<ResourceQuantity> ListResourceQuantity { get; set; }

		/// <summary>
		/// The resource with the most tons (picks a gas planet's rendering); null on a garden planet without resources.
		/// </summary>
		public Resource MainResource;
		public Vector2 InitialRotation;
		/// <summary>
		/// Index in the rendering list of the planet kind (garden: GardenPlanetTexture, rocky: the Iron
		/// resource, gas: MainResource).
		/// </summary>
		public int IndexRendering;
		/// <summary>
		/// Index in that rendering's Surfaces, -1 when it has none.
		/// </summary>
		public int IndexBackground;
		public bool IsOccupiedByEnemy;
		public bool HasArtifact;
	}
}
