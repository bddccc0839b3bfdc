/*
 * Draws the player's health as heart halves and manages the restore-health offer. Each half stands
 * for 10 health, and damage or respawn redraws them and raises OnHeartsHalvesUpdated. Damage that
 * leaves exactly 10 health opens the offer unless the ad limit was reached, showing the button and
 * zooming the first half. _restoreable keeps the offer across invulnerability, which hides it and
 * then shows it again, and any restore or respawn closes it.
 */
using System;
using UnityEngine;

public class UIHealth : Singleton<UIHealth>
{
    [SerializeField]
    private GameObject[] _heartHalves;
    [SerializeField]
    private GameObject _restoreHealthButton;
    [SerializeField]
    private GameObject _restoreHealthPopup;

    /// <summary>
    /// ShowRestoreHealthButton reads this component's current health, so it has to be set before
    /// the offer can open.
    /// </summary>
    public Health PlayerHealth;

    public static event Action OnHeartsHalvesUpdated;

    private Animator _heartHalfAnimator;
    private int _heartHalfZoomAnimationId;

    private bool _disableRestoreHealth;

    private bool _restoreable;

    private int _sightTriggerCount;

    protected override void Awake()
    {
        base.Awake();

        // The zoom flag is driven on the first half's Animator, so _heartHalves needs at least one
        // element.
        _heartHalfAnimator = _heartHalves[0].GetComponent<Animator>();
        _heartHalfZoomAnimationId = Animator.StringToHash("zoom");
    }

    private void OnEnable()
    {
        DealDamage.OnPlayerTakeDamage += OnPlayerTakeDamage;
        Health.OnPlayerRespawn += OnPlayerRespawn;
        Health.OnPlayerHealthInited += Init;
        DealDamage.OnPlayerRestoreHealth += OnPlayerRestoreHealth;
        Health.OnPlayerHealthRestoredAd += OnPlayerHealthRestoredAd;
        Health.OnPlayerHealthRestoreAdMaxCount += OnPlayerHealthRestoreAdMaxCount;
        Health.OnPlayerInvulnerableStart += OnPlayerInvulnerableStart;
        Health.OnPlayerInvulnerableEnd += OnPlayerInvulnerableEnd;
    }

    private void OnDisable()
    {
        DealDamage.OnPlayerTakeDamage -= OnPlayerTakeDamage;
        Health.OnPlayerRespawn -= OnPlayerRespawn;
        Health.OnPlayerHealthInited -= Init;
        DealDamage.OnPlayerRestoreHealth -= OnPlayerRestoreHealth;
        Health.OnPlayerHealthRestoredAd -= OnPlayerHealthRestoredAd;
        Health.OnPlayerHealthRestoreAdMaxCount -= OnPlayerHealthRestoreAdMaxCount;
        Health.OnPlayerInvulnerableStart -= OnPlayerInvulnerableStart;
        Health.OnPlayerInvulnerableEnd -= OnPlayerInvulnerableEnd;
    }

    private void OnPlayerInvulnerableStart()
    {
        if (_restoreable)
        {
            HideRestoreHealthButton();
        }
    }

    private void OnPlayerInvulnerableEnd()
    {
        if (_restoreable)
        {
            ShowRestoreHealthButton();
        }
    }

    /// <summary>
    /// Once set, this flag stays set for the component's lifetime, so later damage never opens the
    /// offer again.
    /// </summary>
    private void OnPlayerHealthRestoreAdMaxCount()
    {
        _disableRestoreHealth = true;
    }

    private void OnPlayerHealthRestoredAd(DealDamageActionArgs dealDamageActionArgs)
    {
        UpdateHeartHalves(dealDamageActionArgs.CurrentHealth);
        HideRestoreHealthButton();

        if (OnHeartsHalvesUpdated != null) OnHeartsHalvesUpdated();

        _restoreable = false;
    }

    private void OnPlayerRestoreHealth(object sender, DealDamageActionArgs dealDamageActionArgs)
    {
        UpdateHeartHalves(dealDamageActionArgs.CurrentHealth);

        HideRestoreHealthButton();

        if (OnHeartsHalvesUpdated != null) OnHeartsHalvesUpdated();

        _restoreable = false;
    }

    private void Init()
    {
        // Initial health is read from the Health on PlayerMove's object, not from PlayerHealth.
        var health = PlayerMove.Instance.GetComponent<Health>();
        UpdateHeartHalves(health.currentHealth);
    }

    /// <summary>
    /// Hides all halves, then shows one per full 10 health by integer division, so 35 health shows
    /// 3 halves. Indices past the array throw and the exception is swallowed, so health beyond the
    /// array's capacity simply shows every half.
    /// </summary>
    private void UpdateHeartHalves(int currentHealth)
    {
        foreach (var heartHalf in _heartHalves)
        {
            heartHalf.SetActive(false);
        }

        for (int i = 0; i < currentHealth / 10; i++)
        {
            try
            {
                _heartHalves[i].SetActive(true);
            }
            catch (Exception) { }
        }
    }

    private void OnPlayerTakeDamage(object sender, DealDamageActionArgs e)
    {
        UpdateHeartHalves(e.CurrentHealth);

        if(OnHeartsHalvesUpdated != null) OnHeartsHalvesUpdated();

        // Only an exact 10 triggers the offer: a drop from 20 to 10 opens it, but a drop from 15
        // to 5 does not.
        if (!_disableRestoreHealth && e.CurrentHealth == 10)
        {
            _restoreable = true;

            ShowRestoreHealthButton();
        }
    }

    private void OnPlayerRespawn(DealDamageActionArgs e)
    {
        UpdateHeartHalves(e.CurrentHealth);

        if (OnHeartsHalvesUpdated != null) OnHeartsHalvesUpdated();

        HideRestoreHealthButton();
        _restoreable = false;
    }

    /// <summary>
    /// Opening pauses the game with time scale 0, and closing resumes it at 1.
    /// </summary>
    public void ToggleRestoreHealthPopup(bool active)
    {
        _restoreHealthPopup.SetActive(active);

        Time.timeScale = active ? 0 : 1;
    }

    public void OnRestoreHealthButtonClick()
    {
        ToggleRestoreHealthPopup(true);
    }

    /// <summary>
    /// Shows nothing when PlayerHealth is above 10, even if _restoreable is set.
    /// </summary>
    private void ShowRestoreHealthButton()
    {
        if (PlayerHealth.currentHealth <= 10)
        {
            _heartHalfAnimator.SetBool(_heartHalfZoomAnimationId, true);
            _restoreHealthButton.SetActive(true);
        }
    }

    public void HideButton()
    {
        HideRestoreHealthButton();
    }

    private void HideRestoreHealthButton()
    {
        _heartHalfAnimator.SetBool (_heartHalfZoomAnimationId, false);
        _restoreHealthButton.SetActive(false);
    }

    /// <summary>
    /// Closes the popup and unpauses the game before requesting the restore-health ad.
    /// </summary>
    public void OnRestoreHealthAdButtonClick()
    {
        _restoreHealthPopup.SetActive(false);

        ToggleRestoreHealthPopup(false);

        UnityAdsManager.Instance.ShowRestoreHealthAd();
    }

    /// <summary>
    /// Only redraws the halves; it raises no event and leaves the restore offer as it is.
    /// </summary>
    public void DoHeal(int hp)
    {
        UpdateHeartHalves(hp);
    }
}
