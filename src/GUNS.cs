/// <summary>
/// The guns in the order of GameData.guns; a value is also an index into Game.weapons.
/// </summary>
public enum GUNS
{
	DESERTEAGLE,
	AK47,
	SG552,
	M4A1,
	MP5,
	AUG,
	P90,
	M3,
	MAC10,
	NULL
}
