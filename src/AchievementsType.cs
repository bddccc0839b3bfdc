/*
 * Lists twenty achievement kinds, named like the twenty ID constants in GPGSIds; the enum itself
 * holds no mapping to them.
 */
using UnityEngine;

public enum AchievementsType
{
	KillFirstBoss,
	Complete15Levels,
	KillSecondBoss,
	Complete30Levels,
	KillThirdBoss,
	Complete45Levels,
	Get150Stars,
	Spend45Runes,
	NoPlayerDamageFinishNonFirstLevel,
	BuyAllSkills,
	Open10BonusChests,
	Open135LevelChests,
	BuyAllWeapons,
	Watch20Ads,
	Kill27EnemiesInAir,
	NoEnemyDeathFinish,
	Spend1000Coins,
	BuyAllCharacters,
	Complete15DailyQuests,
	Respawn30Times
}
