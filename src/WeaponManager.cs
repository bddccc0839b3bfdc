/*
 * Tracks which weapons the player owns and has equipped, keeps both in PlayerPrefs and mirrors the
 * equipped choice in properties. Awake maps the three inspector-assigned WeaponInfo arrays by
 * WeaponTypes, restores the saved main type, main index and throwing index, then marks index 0 of
 * each type as owned if no key exists yet. BuyWeapon records ownership, subtracts coins from
 * Inventory, then equips; equipping updates prefs and properties and, for main weapons, the
 * visible model through SetWeapon. Static events announce purchases and equips, and each level
 * start sends the current loadout to Unity Analytics.
 */
using UnityEngine;
using UnityEngine.Analytics;
using System;
using System.Collections.Generic;

/// <summary>
/// Only Axe and Sword; their values 0 and 1 equal WeaponTypes.Axe and Sword, and the saved main
/// type relies on that.
/// </summary>
public enum MainWeaponType
{
	Axe,
	Sword
}

public class WeaponManager : Singleton<WeaponManager>
{
	#region Delegates

	public delegate void WeaponManagerAction();

	/// <summary>
	/// Static, so subscribers need no reference to the instance; it is raised after the purchase
	/// key is saved and the coins are subtracted, before the equip.
	/// </summary>
	public static event WeaponManagerAction OnWeaponPurchased;
	/// <summary>
	/// Raised after every equip, including the one that ends each purchase, so a purchase fires
	/// both events.
	/// </summary>
	public static event WeaponManagerAction OnWeaponEquipped;

	#endregion

	#region Editor fields

	[SerializeField] private WeaponInfo[] _axeWeaponInfos;
	[SerializeField] private WeaponInfo[] _swordWeaponInfos;
	[SerializeField] private WeaponInfo[] _throwingWeaponInfos;

	#endregion

	#region Private fields

	private string _mainWeaponEquippedTypePlayerPrefsKey = "MainWeaponEquippedType";
	private string _mainWeaponEquippedIndexPlayerPrefsKey = "MainWeaponEquippedIndex";
	private string _throwingWeaponEquippedIndexPlayerPrefsKey = "ThrowingWeaponEquippedIndex";
	/// <summary>
	/// The per-index key for axes: index 2 formats to "AxesPurchased[2]". A stored 1 means owned; a
	/// missing key reads as 0, meaning not owned.
	/// </summary>
	private string _axesPurchasedPlayerPrefsKeyFormat = "AxesPurchased[{0}]";
	private string _swordsPurchasedPlayerPrefsKeyFormat = "SwordsPurchased[{0}]";
	private string _throwingPurchasedPlayerPrefsKeyFormat = "ThrowingPurchased[{0}]";

	#endregion

	#region Public properties

	/// <summary>
	/// Maps each WeaponTypes member to its inspector array; it is built in Awake, so it is null
	/// before then.
	/// </summary>
	public Dictionary<WeaponTypes, WeaponInfo[]> WeaponInfos { get; private set; }

	public MainWeaponType MainWeaponEquippedType { get; private set; }

	public int MainWeaponEquippedIndex { get; private set; }

	public int ThrowingWeaponEquippedIndex { get; private set; }

	#endregion

	#region Unity lifecycle

	protected override void Awake()
	{
		base.Awake();

		WeaponInfos = new Dictionary<WeaponTypes, WeaponInfo[]>
		{
			{WeaponTypes.Axe, _axeWeaponInfos},
			{WeaponTypes.Sword, _swordWeaponInfos},
			{WeaponTypes.Throwing, _throwingWeaponInfos}
		};

		// The stored int was written as a WeaponTypes value; Axe=0 and Sword=1 match
		// MainWeaponType, so the cast holds. A missing key gives Axe at index 0.
		MainWeaponEquippedType =
			(MainWeaponType)PlayerPrefs.GetInt(_mainWeaponEquippedTypePlayerPrefsKey, (int)MainWeaponType.Axe);
		MainWeaponEquippedIndex = PlayerPrefs.GetInt(_mainWeaponEquippedIndexPlayerPrefsKey, 0);
		ThrowingWeaponEquippedIndex = PlayerPrefs.GetInt(_throwingWeaponEquippedIndexPlayerPrefsKey, 0);

		// Seeds ownership of index 0 for each type, so the default index-0 loadout read above
		// counts as owned on a fresh install.
		GetDefaultEquipment();
	}

	private void OnEnable()
	{
		LevelManager.OnLevelStart += OnLevelStart;
	}

	private void OnDisable()
	{
		LevelManager.OnLevelStart -= OnLevelStart;
	}

	#endregion

	#region Event handlers

	/// <summary>
	/// Sends the loadout as a custom event named "weapon", with the main type sent as its name
	/// string.
	/// </summary>
	private void OnLevelStart()
	{
		// analytics
		string eventName = "weapon";
		var parameters = new Dictionary<string, object>
		{
			{"MainWeaponEquippedType", MainWeaponEquippedType.ToString()},
			{"MainWeaponEquippedIndex", MainWeaponEquippedIndex},
			{"ThrowingWeaponEquippedIndex", ThrowingWeaponEquippedIndex}
		};
		Analytics.CustomEvent(eventName, parameters);
	}

	#endregion

	#region Public methods

	/// <summary>
	/// Convert.ToBoolean turns a stored 0 into false and any other value into true; an index never
	/// bought has no key and reads as false, while index 0 reads as true once Awake has seeded it.
	/// </summary>
	public bool AxeIsPurchased(int index)
	{
		return Convert.ToBoolean(PlayerPrefs.GetInt(string.Format(_axesPurchasedPlayerPrefsKeyFormat, index), 0));
	}

	public bool SwordIsPurchased(int index)
	{
		return Convert.ToBoolean(PlayerPrefs.GetInt(string.Format(_swordsPurchasedPlayerPrefsKeyFormat, index), 0));
	}

	public bool ThrowingIsPurchased(int index)
	{
		return Convert.ToBoolean(PlayerPrefs.GetInt(string.Format(_throwingPurchasedPlayerPrefsKeyFormat, index), 0));
	}

	/// <summary>
	/// Callers must pass an index within the type's WeaponInfos array and check ownership; this
	/// method stores whatever it is given. It writes prefs, then properties, then visuals, then
	/// raises OnWeaponEquipped.
	/// </summary>
	public void EquipWeapon(WeaponTypes weaponType, int index)
	{
		switch (weaponType)
		{
			case WeaponTypes.Axe:
				// Stores the WeaponTypes value; Awake reads it back as a MainWeaponType, which
				// works because the first two members share values.
				PlayerPrefs.SetInt(_mainWeaponEquippedTypePlayerPrefsKey, (int)weaponType);
				PlayerPrefs.SetInt(_mainWeaponEquippedIndexPlayerPrefsKey, index);
				MainWeaponEquippedType = MainWeaponType.Axe;
				MainWeaponEquippedIndex = index;
				// SetWeapon receives the WeaponTypes int: 0 for Axe here, 1 for Sword below.
				SetWeapon.Instance.VisualEquip((int)weaponType, index);
				break;
			case WeaponTypes.Sword:
				PlayerPrefs.SetInt(_mainWeaponEquippedTypePlayerPrefsKey, (int)weaponType);
				PlayerPrefs.SetInt(_mainWeaponEquippedIndexPlayerPrefsKey, index);
				MainWeaponEquippedType = MainWeaponType.Sword;
				MainWeaponEquippedIndex = index;
				SetWeapon.Instance.VisualEquip((int)weaponType, index);
				break;
			// A throwing weapon keeps its own index, leaves the main type untouched and gets no
			// visual equip here.
			case WeaponTypes.Throwing:
				PlayerPrefs.SetInt(_throwingWeaponEquippedIndexPlayerPrefsKey, index);
				ThrowingWeaponEquippedIndex = index;
				break;
			default:
				// Reached only when an undefined int is cast to WeaponTypes; in that case nothing
				// is saved and no event is raised.
				throw new ArgumentOutOfRangeException("weaponType", weaponType, null);
		}

		if (OnWeaponEquipped != null)
		{
			OnWeaponEquipped();
		}
	}

	/// <summary>
	/// Callers must check affordability and prior ownership; cost is subtracted as given, so 300
	/// coins with a cost of 120 leaves 180.
	/// </summary>
	public void BuyWeapon(WeaponTypes weaponType, int index, int cost)
	{
		string playerPrefsKey;

		switch (weaponType)
		{
			case WeaponTypes.Axe:
				playerPrefsKey = string.Format(_axesPurchasedPlayerPrefsKeyFormat, index);
				break;
			case WeaponTypes.Sword:
				playerPrefsKey = string.Format(_swordsPurchasedPlayerPrefsKeyFormat, index);
				break;
			case WeaponTypes.Throwing:
				playerPrefsKey = string.Format(_throwingPurchasedPlayerPrefsKeyFormat, index);
				break;
			default:
				throw new ArgumentOutOfRangeException("weaponType", weaponType, null);
		}

		// Marks the item owned under its per-index key; for example, Throwing index 3 sets
		// ThrowingPurchased[3] to 1.
		PlayerPrefs.SetInt(playerPrefsKey, 1);

		Inventory.Instance.Coins -= cost;

		if (OnWeaponPurchased != null)
		{
			OnWeaponPurchased();
		}

		// Buying always equips the new item, so OnWeaponEquipped follows OnWeaponPurchased.
		EquipWeapon(weaponType, index);
	}

	#endregion

	#region Private methods

	/// <summary>
	/// The HasKey checks make this do nothing after the first run, so a stored ownership value is
	/// never overwritten.
	/// </summary>
	private void GetDefaultEquipment()
	{
		// default weapons
		if (!PlayerPrefs.HasKey(string.Format(_axesPurchasedPlayerPrefsKeyFormat, 0)))
			PlayerPrefs.SetInt(string.Format(_axesPurchasedPlayerPrefsKeyFormat, 0), 1);
		if (!PlayerPrefs.HasKey(string.Format(_swordsPurchasedPlayerPrefsKeyFormat, 0)))
			PlayerPrefs.SetInt(string.Format(_swordsPurchasedPlayerPrefsKeyFormat, 0), 1);
		if (!PlayerPrefs.HasKey(string.Format(_throwingPurchasedPlayerPrefsKeyFormat, 0)))
			PlayerPrefs.SetInt(string.Format(_throwingPurchasedPlayerPrefsKeyFormat, 0), 1);
	}

	#endregion
}
