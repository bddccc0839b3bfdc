/*
 * Shows the player's energy count and a countdown to the next restore, and opens the no-energy
 * popup. Start hides the whole object when energy is unlimited. Otherwise Init writes the count
 * and, when energy is below max, restarts the countdown coroutine. The countdown ticks until the
 * restore time passes, then shows "00:00" and disables the add button. Buying an energy item or
 * premium hides the whole object.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class UIEnergyManager : Singleton<UIEnergyManager>
{
    [SerializeField]
    private GameObject _noEnergyPopup;
    [SerializeField]
    private Text _energyTimerText;
    [SerializeField]
    private Text _energyCountText;
    [SerializeField]
    private Button _addEnergyButton;
    [SerializeField]
    private GameObject _closeButton;

    private void OnEnable()
    {
        EnergyManager.OnEnergyRefilled += EnergyManagerOnEnergyRefilled;
        EnergyManager.OnInitRestore += Init;
        EnergyManager.OnEnergyChanged += UpdateEnergyCountText;
        UIStore.OnEnergyItemPurchased += OnEnergyItemPurchased;
        PremiumManager.OnPremiumPurchased += OnPremiumPurchased;
    }

    private void OnDisable()
    {
        EnergyManager.OnEnergyRefilled -= EnergyManagerOnEnergyRefilled;
        EnergyManager.OnInitRestore -= Init;
        EnergyManager.OnEnergyChanged -= UpdateEnergyCountText;
        UIStore.OnEnergyItemPurchased -= OnEnergyItemPurchased;
        PremiumManager.OnPremiumPurchased -= OnPremiumPurchased;
    }

    private void OnPremiumPurchased(PremiumPurchasedArgs premiumPurchasedArgs)
    {
        gameObject.SetActive(false);
    }

    private void OnEnergyItemPurchased(EnergyItemPurchasedArgs energyItemPurchasedArgs)
    {
        gameObject.SetActive(false);
    }

    private void Start()
    {
        // Deactivating here also runs OnDisable, so no energy events reach a panel that is hidden
        // for unlimited energy.
        if(EnergyManager.Instance.UnlimitedEnergy)
        {
            gameObject.SetActive(false);
            return;
        }

        // The add button is optional; it is enabled only while energy is below the maximum.
        if(_addEnergyButton != null)
            _addEnergyButton.interactable =
                EnergyManager.Instance.CurrentEnergy < EnergyManager.Instance.MaxEnergy;

        Init();
    }

    public void CloseNoEnergyPopup()
    {
        Time.timeScale = 1;

        ToggleNoEnergyPopup(false);
    }

    /// <summary>
    /// A refill always updates the count but ends the countdown only when energy reaches the
    /// maximum; below that, the running timer continues.
    /// </summary>
    private void EnergyManagerOnEnergyRefilled()
    {
        UpdateEnergyCountText();

        if (EnergyManager.Instance.CurrentEnergy == EnergyManager.Instance.MaxEnergy)
        {
            FinalizeEnergyTimerText();
        }
    }

    private void Init()
    {
        UpdateEnergyCountText();
        UpdateEnergyTimerText();
    }

    public void ToggleNoEnergyPopup(bool active)
    {
        _noEnergyPopup.SetActive(active);
    }

    private void UpdateEnergyTimerText()
    {
        // At or above max no countdown starts; stopping first keeps a single timer coroutine
        // running.
        if (EnergyManager.Instance.CurrentEnergy < EnergyManager.Instance.MaxEnergy)
        {
            StopAllCoroutines();
            StartCoroutine(UpdatingEnergyTimerText());
        }
    }

    private void UpdateEnergyCountText()
    {
        _energyCountText.text = EnergyManager.Instance.CurrentEnergy.ToString();
    }

    private IEnumerator UpdatingEnergyTimerText()
    {
        if (_addEnergyButton != null) _addEnergyButton.interactable = true;

        // Recomputed on each tick from EnergyRestoreDateTime, so a changed restore time is picked
        // up. Only minutes and seconds are shown, e.g. 2 min 7 s gives "02:07".
        var diffDateTime = EnergyManager.Instance.EnergyRestoreDateTime - DateTime.Now;

        while(diffDateTime.TotalSeconds > 0)
        {
            diffDateTime = EnergyManager.Instance.EnergyRestoreDateTime - DateTime.Now;

            // The text is refreshed only when no CharacterBehaviorState exists or time is paused;
            // otherwise the loop keeps counting without redrawing.
            if(CharacterBehaviorState.Instance == null || (CharacterBehaviorState.Instance != null
                                                           && Time.timeScale == 0))
            {
                _energyTimerText.text = diffDateTime.Minutes.ToString("D2") + ":" +
                                        diffDateTime.Seconds.ToString("D2");
            }

            yield return StartCoroutine(Extensions.WaitForRealTime(1f));
        }

        FinalizeEnergyTimerText();
    }

    private void FinalizeEnergyTimerText()
    {
        // Stopping all coroutines here also ends a countdown that is still running when a refill
        // reaches the maximum early.
        StopAllCoroutines();

        _energyTimerText.text = "00:00";

        if (_addEnergyButton != null) _addEnergyButton.interactable = false;
    }

    /// <summary>
    /// Clicking the energy display opens the no-energy popup only while energy is below the
    /// maximum.
    /// </summary>
    public void OnEnergyWrapClick()
    {
        if(EnergyManager.Instance.CurrentEnergy < EnergyManager.Instance.MaxEnergy)
        {
            ToggleNoEnergyPopup(true);
        }
    }
}
