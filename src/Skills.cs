/// <summary>
/// Names the six skill kinds; Health comes first, with value zero.
/// </summary>
public enum Skills
{
	Health,
	Melee,
	Ranged,
	RangedAmount,
	Bonus,
	Coins
}
