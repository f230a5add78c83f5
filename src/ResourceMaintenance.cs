using Assets.Code.Model;

/// <summary>
/// A resource that can refill one gauge of a ship. Hide keeps it off the maintenance slot's icons.
/// </summary>
[System.Serializable]
public class ResourceMaintenance
{
	public ResourceType Resource;
	public SpaceShipResourceType Maintenance;
	public bool Hide;
}
