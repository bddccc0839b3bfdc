/*
 * Holds the twenty achievement ID constants as string literals. Because they are const, callers
 * compile their values in, so changing one means rebuilding the code that uses it.
 */
using UnityEngine;

public static class GPGSIds
{
	/// <summary>
	/// Each constant name is "achievement_" plus the lowercased AchievementsType member name, but
	/// the declaration order here differs from that enum, so match them by name, not by position.
	/// </summary>
	public const string achievement_buyallweapons = "ACHIEVEMENT_ID_BUYALLWEAPONS";
	public const string achievement_complete15dailyquests = "ACHIEVEMENT_ID_COMPLETE15DAILYQUESTS";
	public const string achievement_killsecondboss = "ACHIEVEMENT_ID_KILLSECONDBOSS";
	public const string achievement_open135levelchests = "ACHIEVEMENT_ID_OPEN135LEVELCHESTS";
	public const string achievement_spend45runes = "ACHIEVEMENT_ID_SPEND45RUNES";
	public const string achievement_buyallcharacters = "ACHIEVEMENT_ID_BUYALLCHARACTERS";
	public const string achievement_kill27enemiesinair = "ACHIEVEMENT_ID_KILL27ENEMIESINAIR";
	public const string achievement_respawn30times = "ACHIEVEMENT_ID_RESPAWN30TIMES";
	public const string achievement_killthirdboss = "ACHIEVEMENT_ID_KILLTHIRDBOSS";
	public const string achievement_get150stars = "ACHIEVEMENT_ID_GET150STARS";
	public const string achievement_complete30levels = "ACHIEVEMENT_ID_COMPLETE30LEVELS";
	public const string achievement_noplayerdamagefinishnonfirstlevel = "ACHIEVEMENT_ID_NOPLAYERDAMAGEFINISHNONFIRSTLEVEL";
	public const string achievement_noenemydeathfinish = "ACHIEVEMENT_ID_NOENEMYDEATHFINISH";
	public const string achievement_complete45levels = "ACHIEVEMENT_ID_COMPLETE45LEVELS";
	public const string achievement_killfirstboss = "ACHIEVEMENT_ID_KILLFIRSTBOSS";
	public const string achievement_buyallskills = "ACHIEVEMENT_ID_BUYALLSKILLS";
	public const string achievement_complete15levels = "ACHIEVEMENT_ID_COMPLETE15LEVELS";
	public const string achievement_open10bonuschests = "ACHIEVEMENT_ID_OPEN10BONUSCHESTS";
	public const string achievement_spend1000coins = "ACHIEVEMENT_ID_SPEND1000COINS";
	public const string achievement_watch20ads = "ACHIEVEMENT_ID_WATCH20ADS";
}
