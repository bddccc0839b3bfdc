/*
 * Plays main-menu sound effects in response to static events from the weapon manager, the main
 * menu screens and the player mesh store, plus a click sound that other code calls directly.
 * Handlers are attached in OnEnable and detached in OnDisable, so an inactive object plays
 * nothing. Both purchase events share one sound.
 */
using UnityEngine;

public class MainMenuAudioClipsReferences : Singleton<MainMenuAudioClipsReferences>
{
    [SerializeField]
    private AudioSource _click;
    [SerializeField]
    private AudioSource _changeWeapon;
    [SerializeField]
    private AudioSource _buyShop;
    [SerializeField]
    private AudioSource _records;
    [SerializeField]
    private AudioSource _weapons;
    [SerializeField]
    private AudioSource _store;
    [SerializeField]
    private AudioSource _skills;

    /// <summary>
    /// OnDisable removes the same handlers that are added here; keep the two lists matched so no
    /// handler stays attached after this object is gone.
    /// </summary>
    private void OnEnable()
    {
        WeaponManager.OnWeaponEquipped += OnWeaponEquipped;
        WeaponManager.OnWeaponPurchased += OnPurchased;

        UIMainMenuManager.OnWeaponScreen += OnWeaponScreen;
        UIMainMenuManager.OnStoreScreen += OnStoreScreen;
        UIMainMenuManager.OnSkillsScreen += OnSkillsScreen;

        PlayerMeshStore.OnPurchased += OnPurchased;
    }

    private void OnDisable()
    {
        WeaponManager.OnWeaponEquipped -= OnWeaponEquipped;
        WeaponManager.OnWeaponPurchased -= OnPurchased;

        UIMainMenuManager.OnWeaponScreen -= OnWeaponScreen;
        UIMainMenuManager.OnStoreScreen -= OnStoreScreen;
        UIMainMenuManager.OnSkillsScreen -= OnSkillsScreen;

        PlayerMeshStore.OnPurchased -= OnPurchased;
    }

    private void OnSkillsScreen()
    {
        _skills.Play();
    }

    private void OnStoreScreen()
    {
        _store.Play();
    }

    private void OnWeaponScreen()
    {
        _weapons.Play();
    }

    private void OnWeaponEquipped()
    {
        _changeWeapon.Play();
    }

    private void OnPurchased()
    {
        _buyShop.Play();
    }

    /// <summary>
    /// Called directly through the singleton instance rather than through an event.
    /// </summary>
    public void ClickPlay()
    {
        _click.Play();
    }
}
