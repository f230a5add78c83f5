using System.Collections.Generic;
using Assets.Code.Model.SolarSystem;
using UnityEngine;

public class SolarSystemComposition : MonoBehaviour
{
	/// <summary>
	/// Cumulative upper bound of a 0-100 roll, as SolarSystem.Probability.
	/// </summary>
	public float Probability;
	public List<SpatialObjectType> Composition;
}
