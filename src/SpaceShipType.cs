/// <summary>
/// The ships are 1 to 10 (derelicts are rolled in that range); 0 is no ship.
/// </summary>
public enum SpaceShipType
{
	None = 0,
	Nomad = 1,
	Puce = 2,
	Cube = 3,
	Disque = 4,
	Croissant = 5,
	Arche = 6,
	Ennemi = 7,
	Navette = 8,
	Sonde = 9,
	Fregate = 10
}
