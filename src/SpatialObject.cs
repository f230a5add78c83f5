using Assets.Code.Model.SolarSystem;
using UnityEngine;

/// <summary>
/// An entry of SolarSystemView for one spatial object of the current star; a click selects it.
/// </summary>
public class SpatialObject : MonoBehaviour
{
	public SpatialObjectInfo Info;

	public void Select()
	{
		SolarSystemView.Instance.SelectSpatialObject(this);
	}
}
