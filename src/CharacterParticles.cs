/*
 * Plays pooled particle effects on the player for healing, respawning and stuns. Start looks up
 * each pool in the PoolManager by its enum name and skips those set to None. Each handler spawns
 * an effect at its anchor transform, parents it there so it follows the player, and schedules its
 * despawn. Three events share the respawn effect: the respawn ad, the rune respawn and health
 * restored by ad.
 */
using UnityEngine;
using Lean;

public class CharacterParticles : MonoBehaviour
{
    #region Healing
    [SerializeField]
    private Transform _healingTransform;
    [SerializeField]
    private AvailablePools _healingParticlesPoolName;
    private LeanPool _healingParticlesPool;
    #endregion
    #region Respawn
    [SerializeField]
    private Transform _respawnTransform;
    [SerializeField]
    private AvailablePools _respawnParticlesPoolName;
    private LeanPool _respawnParticlesPool;
    #endregion
    #region Stun
    [SerializeField]
    private Transform _stunTransform;
    [SerializeField]
    private AvailablePools _stunParticlesPoolName;
    private LeanPool _stunParticlesPool;
    #endregion

    void OnEnable()
    {
        DealDamage.OnPlayerRestoreHealth += OnPlayerRestoreHealth;

        UnityAdsManager.OnRespawnAdShown += OnRespawnAdShown;
        Inventory.OnRespawnedRunes += OnRespawnedRunes;
        PlayerMove.OnPlayerStunned += OnPlayerStunned;
        Health.OnPlayerHealthRestoredAd += OnPlayerHealthRestoredAd;
    }

    void OnDisable()
    {
        DealDamage.OnPlayerRestoreHealth -= OnPlayerRestoreHealth;

        UnityAdsManager.OnRespawnAdShown -= OnRespawnAdShown;
        Inventory.OnRespawnedRunes -= OnRespawnedRunes;
        PlayerMove.OnPlayerStunned -= OnPlayerStunned;
        Health.OnPlayerHealthRestoredAd -= OnPlayerHealthRestoredAd;
    }

    private void OnPlayerHealthRestoredAd(DealDamageActionArgs dealDamageActionArgs)
    {
        RespawnParticles();
    }

    private void OnPlayerStunned(StunArgs stunArgs)
    {
        // The stun effect is despawned after stunArgs.Time, so it lasts as long as the stun.
        GameObject stunParticlesInstance = _stunParticlesPool.FastSpawn(_stunTransform.position, Quaternion.identity);
        // Parenting with worldPositionStays true keeps the spawn position while letting the effect
        // move with its anchor.
        stunParticlesInstance.transform.SetParent(_stunTransform, true);
        _stunParticlesPool.FastDespawn(stunParticlesInstance.gameObject, stunArgs.Time);
    }

    private void OnRespawnedRunes()
    {
        RespawnParticles();
    }

    private void OnRespawnAdShown()
    {
        RespawnParticles();
    }

    private void RespawnParticles()
    {
        Transform respawnParticlesInstanceTransform = _respawnParticlesPool.FastSpawn(_respawnTransform.position, Quaternion.identity).transform;
        respawnParticlesInstanceTransform.SetParent(_respawnTransform, true);
        // Fixed one-second lifetime, the same as the healing effect.
        _respawnParticlesPool.FastDespawn(respawnParticlesInstanceTransform.gameObject, 1.0f);
    }

    private void OnPlayerRestoreHealth(object sender, DealDamageActionArgs dealDamageActionArgs)
    {
        Transform healingParticlesInstanceTransform = _healingParticlesPool.FastSpawn(_healingTransform.position, Quaternion.identity).transform;
        healingParticlesInstanceTransform.SetParent(_healingTransform, true);
        _healingParticlesPool.FastDespawn(healingParticlesInstanceTransform.gameObject, 1.0f);
    }

    // Use this for initialization
    void Start()
    {
        // A pool name of None leaves that pool unassigned.
        if (_healingParticlesPoolName != AvailablePools.None)
            _healingParticlesPool = Singleton<PoolManager>.Instance.Pools[_healingParticlesPoolName.ToString()];

        if (_respawnParticlesPoolName != AvailablePools.None)
            _respawnParticlesPool = Singleton<PoolManager>.Instance.Pools[_respawnParticlesPoolName.ToString()];

        if (_stunParticlesPoolName != AvailablePools.None)
            _stunParticlesPool = Singleton<PoolManager>.Instance.Pools[_stunParticlesPoolName.ToString()];
    }
}
