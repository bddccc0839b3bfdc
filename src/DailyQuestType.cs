/// <summary>
/// Names the eight daily quest objectives, from kills to coin collection.
/// </summary>
public enum DailyQuestType
{
	KillEnemies,
	CollectCoins,
	NoPlayerDamageFinish,
	NoEnemyDeathFinish,
	PickupEnemyHits,
	JumpOnEnemyHeads,
	RangedEnemyHits,
	KillFlyingEnemies
}
