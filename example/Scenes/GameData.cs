using UnityEngine;
using static Example.Build;

namespace Example
{
	/// <summary>The game's tables as every scene that needs them holds them: skills and weapons.</summary>
	public static class GameData
	{
		/// <summary>Weapons of each type; the menu sells them and the levels load "Weapons/Type/index".</summary>
		public const int WeaponsPerType = 4;

		/// <summary>The six skill tables; their MaxLevels add up to the 29 of the BuyAllSkills achievement.</summary>
		public static SkillsManager Skills(GameObject go)
		{
			return Add<SkillsManager>(go,
				"_healthSkillInfo", Skill(new float[] { 3, 4, 5, 6, 7 }),
				"_meleeSkillInfo", Skill(new float[] { 0, 2, 4, 6, 8, 10 }),
				"_rangedSkillInfo", Skill(new float[] { 0, 2, 4, 6, 8, 10 }),
				"_rangedAmountSkillInfo", Skill(new float[] { 3, 4, 5, 6, 7, 8 }),
				"_bonusSkillInfo", Skill(new float[] { 25, 40, 55, 70, 85, 100 }),
				"_coinsSkillInfo", Skill(new float[] { 1f, 1.1f, 1.2f, 1.3f, 1.4f, 1.5f }));
		}

		public static WeaponManager Weapons(GameObject go)
		{
			return Add<WeaponManager>(go, "_axeWeaponInfos", WeaponTable(10, 15, 20, 25),
				"_swordWeaponInfos", WeaponTable(12, 18, 24, 30), "_throwingWeaponInfos", WeaponTable(10, 15, 20, 25));
		}

		/// <summary>A skill table: MaxLevel is one less than the values; level n costs 2n runes.</summary>
		private static SkillInfo Skill(float[] values)
		{
			SkillInfo info = new SkillInfo();
			int[] costs = new int[values.Length];
			for (int i = 1; i < values.Length; i++) costs[i] = 2 * i;
			Set(info, "_maxLevel", values.Length - 1);
			Set(info, "_values", values);
			Set(info, "_costs", costs);
			return info;
		}

		/// <summary>One weapon a damage; weapon n costs 500n coins (weapon 0 is owned from the start).</summary>
		private static WeaponInfo[] WeaponTable(params int[] damages)
		{
			WeaponInfo[] infos = new WeaponInfo[damages.Length];
			for (int i = 0; i < damages.Length; i++)
			{
				infos[i] = new WeaponInfo();
				Set(infos[i], "_damage", damages[i]);
				Set(infos[i], "_cost", i * 500);
			}
			return infos;
		}
	}
}
