/// <summary>
/// Holds the coin and rune amounts for one chest reward, set once when it is built.
/// </summary>
public class BonusChestRewardArgs
{
	public int Coins { get; private set; }
	public int Runes { get; private set; }

	public BonusChestRewardArgs(int coins, int runes)
	{
		Coins = coins;
		Runes = runes;
	}
}
