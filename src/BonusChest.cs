/*
 * Drives the bonus chest's view: the ready sparkle, the ad icon, the countdown text and the cap
 * animation. Its state comes from BonusChestManager, whose OnReady and OnInitRestore events and
 * the ad-shown event update the view. A click on a ready chest runs one opening sequence. That
 * sequence then fires OnBonusChestOpened so the manager can pay the reward and restart the timer,
 * and it snaps the cap back closed.
 */
using UnityEngine;
using System;
using System.Collections;
using UnityEngine.UI;

public class BonusChest : Singleton<BonusChest>
{
	public static event Action OnBonusChestOpened;

	private AudioSource _audioSource;

	[SerializeField]
	private Transform _cap;
	
	[SerializeField] private ParticleSystem _readyParticleSystem;
	[SerializeField] private ParticleSystem _goldShineParticleSystem;

	private const float CapOpeningTime = 0.5f;
	private const float ShowDelay = 0.5f;

	private Quaternion _defaultCapRotation;

	[SerializeField] private GameObject _adIcon;
	[SerializeField] private GameObject _timer;
	[SerializeField] private Text _timerText;
	private Coroutine _updatingTimerTextCoroutine;

	protected override void Awake()
	{
		base.Awake();

		// Kept so that Close can put the cap back before the next opening.
		_defaultCapRotation = _cap.rotation;
		_audioSource = GetComponent<AudioSource>();
	}

	private void Start()
	{
		_timer.SetActive(!BonusChestManager.Instance.IsReady);

		if (BonusChestManager.Instance.IsReady)
		{
			_readyParticleSystem.Play();
			_adIcon.SetActive(false);
		}
		else
		{
			// The ad icon offers an early opening once per restore cycle, because the manager
			// clears AdShown when the chest becomes ready.
			if (!BonusChestManager.Instance.AdShown)
				_adIcon.SetActive(true);

			// The manager may have started its restore before this listened to OnInitRestore.
			OnInitRestore();
		}
	}

	private void OnEnable()
	{	
		BonusChestManager.OnReady += BonusChestManagerOnReady;
		UnityAdsManager.OnBonusChestAdShown += OnBonusChestAdShown;
		BonusChestManager.OnInitRestore += OnInitRestore;
	}

	private void OnDisable()
	{
		BonusChestManager.OnReady -= BonusChestManagerOnReady;
		UnityAdsManager.OnBonusChestAdShown -= OnBonusChestAdShown;
		BonusChestManager.OnInitRestore -= OnInitRestore;
	}

	private void OnInitRestore()
	{
		_adIcon.SetActive(!BonusChestManager.Instance.AdShown);

		if (_updatingTimerTextCoroutine != null)
			StopCoroutine(_updatingTimerTextCoroutine);

		// Restarting replaces any running countdown, so only one coroutine writes the text.
		_updatingTimerTextCoroutine = StartCoroutine(UpdatingTimerText());
	}

	private IEnumerator UpdatingTimerText()
	{
		_timer.SetActive(true);
		// Set before the loop, so a restore time that has already passed goes straight to hiding
		// the timer.
		var diffDateTime = BonusChestManager.Instance.RestoreDateTime - DateTime.Now;
		var delay = new WaitForSeconds(1);

		while (diffDateTime.TotalSeconds > 0)
		{
			diffDateTime = BonusChestManager.Instance.RestoreDateTime - DateTime.Now;
			// Text is hours:minutes. A zero minute in the last hour shows as 01 so the timer never
			// reads 00:00 while time remains: 0h 0m 40s shows "00:01".
			var minutes = diffDateTime.Minutes == 0 && diffDateTime.Hours == 0 ? 1 : diffDateTime.Minutes;
			_timerText.text = diffDateTime.Hours.ToString("D2") + ":" + minutes.ToString("D2");
			// Updates once a second. TimeSpan.Hours holds only the 0 to 23 hour part, so 25h 10m
			// shows as 01:10.
			yield return delay;
		}

		_timerText.text = "00:00";
		_timer.SetActive(false);

		_updatingTimerTextCoroutine = null;
	}

	private void OnBonusChestAdShown()
	{
		_adIcon.SetActive(false);
	}
	
	private void BonusChestManagerOnReady()
	{
		_readyParticleSystem.Play();
		_adIcon.SetActive(false);
	}

	public void OnAdClick()
	{	
		UnityAdsManager.Instance.ShowBonusChestAd();
	}

	public void OnClick()
	{	
		// Clicks are ignored while a sequence runs, so one opening gives one reward event.
		if(_opening)
			return;
		
		if(BonusChestManager.Instance.IsReady)
			Open();
	}

	private void Open()
	{
		StartCoroutine(Sequence());
	}

	private bool _opening;

	private IEnumerator Sequence()
	{
		_opening = true;
		
		if (_audioSource != null)
			_audioSource.Play();

		_readyParticleSystem.Stop();
		_goldShineParticleSystem.Play();

		// Waits for the cap animation and then a short pause before the reward event fires.
		yield return StartCoroutine(Opening());
		yield return new WaitForSeconds(ShowDelay);

		if (OnBonusChestOpened != null)
			OnBonusChestOpened.Invoke();

		Close();

		_opening = false;
	}
	
	private IEnumerator Opening()
	{
		var elapsedTime = 0f;
		
		while (elapsedTime < CapOpeningTime)
		{
			// Each frame moves z part of the way from its current angle toward 90, so the turn
			// slows as it goes. The loop ends after CapOpeningTime seconds, whatever angle it has
			// reached.
			var angle = Mathf.Lerp(_cap.localRotation.eulerAngles.z, 90f, elapsedTime/CapOpeningTime/15);
			_cap.localRotation = Quaternion.Euler(_cap.localRotation.eulerAngles.x, _cap.localRotation.eulerAngles.y, angle);
			elapsedTime += Time.deltaTime;
			yield return null;
		}
	}

	private void Close()
	{	
		_goldShineParticleSystem.Stop();
		_cap.rotation = _defaultCapRotation;
	}
}
