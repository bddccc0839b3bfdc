using UnityEngine;
using Lean;

public class BonusManager : MonoBehaviour
{
	[SerializeField]
	private GameObject HealPotionPrefab;
	[SerializeField]
	private AvailablePools _healthPotionPoolName;
	private LeanPool _healthPotionPool;
	[SerializeField]
	private AvailablePools _throwingPoolName;
	private LeanPool _throwingPool;

	private void OnEnable()
	{
		Health.OnEnemyDeath += OnEnemyDeath;
	}

	private void OnDisable()
	{
		Health.OnEnemyDeath -= OnEnemyDeath;
	}

	private void Start()
	{
		if (_healthPotionPoolName != AvailablePools.None)
			_healthPotionPool = PoolManager.Instance.Pools[_healthPotionPoolName.ToString()];

		if (_throwingPoolName != AvailablePools.None)
			_throwingPool = PoolManager.Instance.Pools[_throwingPoolName.ToString()];
	}

	private void OnEnemyDeath(EnemyDeathActionArgs enemyDeathActionArgs)
	{
		// Drop chance is the Bonus skill's value at its current level, read as a percentage: 25
		// gives 0.25.
		if (Random.value <= SkillsManager.Instance.Skills[Skills.Bonus].Values[SkillsManager.Instance.Skills[Skills.Bonus].CurrentLevel] / 100f)
		{
			// About a third of drops are heal potions, which are instantiated rather than pooled.
			// The rest are throwing pickups taken from the pool, if one is named.
			if (Random.value <= 0.33f)
			{
				Instantiate(HealPotionPrefab, enemyDeathActionArgs.Position, Quaternion.identity);
			}
			else if (_throwingPool != null)
			{
				_throwingPool.FastSpawn(enemyDeathActionArgs.Position);
			}
		}
	}
}
