/// <summary>
/// Axe and Sword must keep the same values as in MainWeaponType, because WeaponManager casts
/// between the two enums.
/// </summary>
public enum WeaponTypes
{
	Axe,
	Sword,
	Throwing
}
