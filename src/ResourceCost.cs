/*
 * Serializable pair of a resource type and its quantity.
 */
using Assets.Code.Model;

[System.Serializable]
public class ResourceCost
{
	public ResourceType ResourceType;
	public int Quantity;
}
