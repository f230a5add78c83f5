using UnityEngine;

/// <summary>
/// A place for one slot item, held as its first child. SpaceShip is null outside a ship.
/// </summary>
public class EmptySlot : MonoBehaviour
{
	public int Index;
	public SpaceShip SpaceShip;
}
