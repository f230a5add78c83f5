/// <summary>
/// Has one value, Normal, the only adventure kind.
/// </summary>
public enum AdventureType
{
	Normal
}
