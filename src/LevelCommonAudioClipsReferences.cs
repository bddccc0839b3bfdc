/*
 * Plays the level's shared sound effects in response to static gameplay and UI events. It
 * subscribes in OnEnable and unsubscribes in OnDisable, and each handler plays its own
 * AudioSource. Barrel cracks and footsteps rotate through arrays of sources. The single
 * _enemyDeath source is reused for several one-off clips by swapping its clip before playing.
 * StepAudioSources is assigned from outside and must be set before any step or chapter-text event
 * arrives.
 */
using UnityEngine;

public class LevelCommonAudioClipsReferences : Singleton<LevelCommonAudioClipsReferences>
{
	[SerializeField] private AudioSource _click;
	[SerializeField] private AudioSource _coinPickUp;
	[SerializeField] private AudioSource _defeat;
	[SerializeField] private AudioSource _win;
	[SerializeField] private AudioSource[] _attacks;
	[SerializeField] private AudioSource _axeThrow;
	[SerializeField] private AudioSource _jump;
	[SerializeField] private AudioSource _jumpAir;
	[SerializeField] private AudioSource _checkPointTorch;
	[SerializeField] private AudioSource _waterSplash;
	[SerializeField] private AudioSource _enemyDeath;

	/// <summary>
	/// Every AudioSource on this one object becomes a barrel-crack source in Awake.
	/// </summary>
	[SerializeField] private Transform _barrelCracksContainer;
	private AudioSource[] _barrelCrackAudioSources;

	[SerializeField] private AudioSource _iceSlidingAudioSource;
	[SerializeField] private AudioSource _healthPotionAudioSource;
	[SerializeField] private AudioSource _addThrowingAudioSource;

	private int _barrelCrackAudioSourcesIndex;
	/// <summary>
	/// These are the next array slots for the barrel and step rotations, each starting at 0.
	/// </summary>
	private int _stepAudioSourcesIndex;

	public AudioSource[] StepAudioSources { get; set; }

	protected override void Awake()
	{
		base.Awake();

		_barrelCrackAudioSources = _barrelCracksContainer.GetComponents<AudioSource>();
	}

	void OnEnable()
	{
		Collectible.OnCoinCollected += OnCoinCollected;
		// Rune pickups play the same sound as coin pickups.
		Chest.OnRuneCollected += OnCoinCollected;
		Health.OnPlayerDeath += OnPlayerDeath;
		Goal.OnGoalTriggerEnter += OnGoalTriggerEnter;
		Checkpoint.OnCheckpointEnter += OnCheckpointEnter;
		PlayerMove.OnPlayerJump += OnPlayerJump;
		PlayerMove.OnPlayerJumpAir += OnPlayerJumpAir;
		CharacterMelee.OnPlayerMeleeAttack += OnPlayerMeleeAttack;
		CharacterRanged.OnPlayerRangedAttack += OnPlayerRangedAttack;
		PlayerMeshReferences.OnRunStep += OnRunStep;
		Health.OnEnemyZeroHealth += OnEnemyZeroHealth;
		CrackedPlatform.OnPlatformCracked += OnPlatformCracked;
		AddForceToObjectOnTrigger.OnStart += AddForceToObjectOnTriggerOnStart;
		Barrel.OnBarrelDestroyed += OnBarrelDestroyed;
		PlayerMove.OnPlayerIceSliding += OnPlayerIceSliding;
		PlayerMove.OnPlayerLanded += OnPlayerLanded;
		UIChapterText.OnChapterTextStart += OnChapterTextStart;
		UIChapterText.OnChapterTextContinue += OnChapterTextContinue;
		AddThrowingCount.OnThrowingAdded += OnThrowingAdded;
		DealDamage.OnPlayerRestoreHealth += OnPlayerRestoreHealth;
	}

	void OnDisable()
	{
		Collectible.OnCoinCollected -= OnCoinCollected;
		Chest.OnRuneCollected -= OnCoinCollected;
		Health.OnPlayerDeath -= OnPlayerDeath;
		Goal.OnGoalTriggerEnter -= OnGoalTriggerEnter;
		Checkpoint.OnCheckpointEnter -= OnCheckpointEnter;
		PlayerMove.OnPlayerJump -= OnPlayerJump;
		PlayerMove.OnPlayerJumpAir -= OnPlayerJumpAir;
		CharacterMelee.OnPlayerMeleeAttack -= OnPlayerMeleeAttack;
		CharacterRanged.OnPlayerRangedAttack -= OnPlayerRangedAttack;
		PlayerMeshReferences.OnRunStep -= OnRunStep;
		Health.OnEnemyZeroHealth -= OnEnemyZeroHealth;
		CrackedPlatform.OnPlatformCracked -= OnPlatformCracked;
		AddForceToObjectOnTrigger.OnStart -= AddForceToObjectOnTriggerOnStart;
		Barrel.OnBarrelDestroyed -= OnBarrelDestroyed;
		PlayerMove.OnPlayerIceSliding -= OnPlayerIceSliding;
		PlayerMove.OnPlayerLanded -= OnPlayerLanded;
		UIChapterText.OnChapterTextStart -= OnChapterTextStart;
		UIChapterText.OnChapterTextContinue -= OnChapterTextContinue;
		AddThrowingCount.OnThrowingAdded -= OnThrowingAdded;
		DealDamage.OnPlayerRestoreHealth -= OnPlayerRestoreHealth;
	}

	private void OnPlayerRestoreHealth(object sender, DealDamageActionArgs dealDamageActionArgs)
	{
		_healthPotionAudioSource.Play();
	}

	private void OnThrowingAdded()
	{
		_addThrowingAudioSource.Play();
	}

	private void OnChapterTextStart()
	{
		// Mutes footsteps by disabling every step source while chapter text shows;
		// OnChapterTextContinue turns them back on.
		for (int i = 0; i < StepAudioSources.Length; i++)
		{
			StepAudioSources[i].enabled = false;
		}
	}

	private void OnChapterTextContinue()
	{
		for (int i = 0; i < StepAudioSources.Length; i++)
		{
			StepAudioSources[i].enabled = true;
		}
	}

	private void OnPlayerLanded()
	{
		// Landing on ice starts the sliding loop only if it isn't already playing, so a landing
		// never restarts it.
		if (Singleton<CharacterBehaviorState>.Instance.OnIce)
		{
			if (!_iceSlidingAudioSource.isPlaying)
			{
				_iceSlidingAudioSource.Play();
			}
		}
	}

	private void OnPlayerIceSliding(IceSlidingArgs iceSlidingArgs)
	{
		// Play restarts the clip from the beginning even if it is already playing, while a false
		// Sliding flag stops it.
		if (iceSlidingArgs.Sliding)
		{
			_iceSlidingAudioSource.Play();
		}
		else
		{
			_iceSlidingAudioSource.Stop();
		}
	}

	private void OnBarrelDestroyed()
	{
		// Plays the current source, then advances and wraps to 0 past the end. With 3 sources the
		// order is 0, 1, 2, 0, so cracks close together use different sources.
		_barrelCrackAudioSources[_barrelCrackAudioSourcesIndex].Play();
		_barrelCrackAudioSourcesIndex++;
		if (_barrelCrackAudioSourcesIndex > _barrelCrackAudioSources.Length - 1)
		{
			_barrelCrackAudioSourcesIndex = 0;
		}
	}

	private void AddForceToObjectOnTriggerOnStart(AudioClipArgs audioClipArgs)
	{
		// Replacing the clip and calling Play cuts off whatever was still sounding on _enemyDeath.
		// The same applies to the two handlers below.
		_enemyDeath.clip = audioClipArgs.AudioClip;
		_enemyDeath.Play();
	}

	private void OnPlatformCracked(AudioClipArgs audioClipArgs)
	{
		_enemyDeath.clip = audioClipArgs.AudioClip;
		_enemyDeath.Play();
	}

	private void OnEnemyZeroHealth(EnemyZeroHealthActionArgs enemyZeroHealthActionArgs)
	{
		_enemyDeath.clip = enemyZeroHealthActionArgs.DeathAudioClip;
		_enemyDeath.Play();
	}

	private void OnGoalTriggerEnter()
	{
		_win.Play();
	}

	private void OnPlayerRangedAttack()
	{
		_axeThrow.Play();
	}

	private void OnRunStep()
	{
		// Uses the same round-robin rotation as the barrel cracks, over StepAudioSources.
		StepAudioSources[_stepAudioSourcesIndex].Play();
		_stepAudioSourcesIndex++;
		if (_stepAudioSourcesIndex > StepAudioSources.Length - 1)
		{
			_stepAudioSourcesIndex = 0;
		}
	}

	private void OnPlayerMeleeAttack(int i)
	{
		// The attack index selects a source directly and must be a valid index into _attacks.
		_attacks[i].Play();
	}

	void OnPlayerJump()
	{
		_jump.Play();
		// A jump stops the ice-sliding loop, and landing on ice can start it again.
		if (_iceSlidingAudioSource.isPlaying)
		{
			_iceSlidingAudioSource.Stop();
		}
	}

	void OnPlayerJumpAir()
	{
		_jumpAir.Play();
	}

	void OnCheckpointEnter()
	{
		_checkPointTorch.Play();
	}

	void OnPlayerDeath()
	{
		_defeat.Play();
	}

	void OnCoinCollected()
	{
		_coinPickUp.Play();
	}

    /// <summary>
    /// Public entry point for UI click sounds; no event is tied to it.
    /// </summary>
    public void ClickPlay()
    {
        _click.Play();
    }
}
