/*
 * Runs the store screen. It shows three tabs of coin, rune and energy content and makes purchases
 * that move coins and runes in the Inventory singleton. All tab methods go through Reset, which
 * turns every tab off before one is turned back on. Coin packs are paid in runes and go through
 * the shared UIPurchasePopup, whose buy button gets a fresh listener on each call; finished popup
 * purchases raise OnPurchased. Premium state only hides the premium button, both at Start and when
 * a premium purchase event arrives.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class UIStore : MonoBehaviour
{   
    [SerializeField] private Color32 _activeTabButtonColor;
    [SerializeField] private Color32 _inactiveTabButtonColor;
    
    [SerializeField] private Button _coinsButton;
    [SerializeField] private Button _runesButton;
    [SerializeField] private Button _energyButton;
    
    [SerializeField] private GameObject _coinsContent;
    [SerializeField] private GameObject _runesContent;
    [SerializeField] private GameObject _energyContent;
    
    
    [SerializeField] private UIStoreItem[] _uiStoreCoins;
    [SerializeField] private UIStoreItem[] _uiStoreRunes;
    [SerializeField] private UIStoreItem[] _uiStoreEnergies;

    [SerializeField]
    private GameObject _buyPremiumButton;
    
 
    private Text _coinsButtonText;
    private Text _runesButtonText;
    private Text _energyButtonText;

    public static event Action OnPurchased;

    public static event Action<EnergyItemPurchasedArgs> OnEnergyItemPurchased;

    private void OnEnable()
    {
        Inventory.OnRunesUpdated += SetCoinItemsAvailability;
        PremiumManager.OnPremiumPurchased += OnPremiumPurchased;
    }

    private void OnDisable()
    {
        Inventory.OnRunesUpdated -= SetCoinItemsAvailability;
        PremiumManager.OnPremiumPurchased -= OnPremiumPurchased;
    }

    private void OnPremiumPurchased(PremiumPurchasedArgs premiumPurchasedArgs)
    {
        _buyPremiumButton.SetActive(false);
    }
    
    private void Awake()
    {
        // Takes the first Text in each button's children. Awake runs before Start, so these are
        // set before CoinsContent calls Reset, which recolors them.
        _coinsButtonText = _coinsButton.GetComponentInChildren<Text>();
        _runesButtonText = _runesButton.GetComponentInChildren<Text>();
        _energyButtonText = _energyButton.GetComponentInChildren<Text>();
    }
    
    private void Start()
    {
        SetCoinItemsAvailability();
        
        CoinsContent();
        
        if (Singleton<EnergyManager>.Instance.UnlimitedEnergy)
        {
        }

        if (Singleton<PremiumManager>.Instance.IsPremium)
        {
            _buyPremiumButton.SetActive(false);
        }
        
        
    }

    public void CoinsContent()
    {
        // Reset clears all three tabs first. Afterwards this tab is the only one visible, and its
        // button is the only non-interactable one and the only one in the active color.
        Reset();

        _coinsContent.SetActive(true);
        _coinsButton.interactable = false;
        _coinsButtonText.color = _activeTabButtonColor;
    }
    
    public void RunesContent()
    {
        Reset();

        _runesContent.SetActive(true);
        _runesButton.interactable = false;
        _runesButtonText.color = _activeTabButtonColor;
    }
    
    public void EnergyContent()
    {
        Reset();

        _energyContent.SetActive(true);
        _energyButton.interactable = false;
        _energyButtonText.color = _activeTabButtonColor;
    }

    private void Reset()
    {
        _coinsContent.SetActive(false);
        _runesContent.SetActive(false);
        _energyContent.SetActive(false);

        _coinsButton.interactable = true;
        _runesButton.interactable = true;
        _energyButton.interactable = true;

        _coinsButtonText.color = _inactiveTabButtonColor;
        _runesButtonText.color = _inactiveTabButtonColor;
        _energyButtonText.color = _inactiveTabButtonColor;
    }

    private void SetCoinItemsAvailability()
    {
        // Turns off the buy button of each coin pack that costs more runes than the player holds.
        // For example, with 3 runes, packs priced 1, 5 and 10 lose the buttons of the 5 and 10
        // packs. This method only sets interactable to false.
        foreach (var uiStoreCoin in _uiStoreCoins.Where(uiStoreCoin => Singleton<Inventory>.Instance.Runes < uiStoreCoin.Price))
        {
            uiStoreCoin.BuyButton.interactable = false;
        }
    }

    private void SetCoinsPrices()
    {
        foreach (var uiStoreCoin in _uiStoreCoins)
        {
        }
    }
    
    public void BuyCoin(int index)
    {
        // Returns with no popup when the pack costs more runes than the player has.
        if (_uiStoreCoins[index].Price > Singleton<Inventory>.Instance.Runes)
        {
            return;
        }
        
        // Clearing the popup's listeners first makes a click run only this pack's purchase. The
        // lambda captures index.
        Singleton<UIPurchasePopup>.Instance.BuyButton.onClick.RemoveAllListeners();
        Singleton<UIPurchasePopup>.Instance.BuyButton.onClick.AddListener(() => OnCoinPurchased(index));
        
        Singleton<UIPurchasePopup>.Instance.Toggle(true);
    }
    
    public void BuyRunesByCoins()
    {
        // One rune costs 400 coins. For example, 450 coins become 50 coins and one more rune after
        // the popup's buy click.
        if (Singleton<Inventory>.Instance.Coins >= 400)
        {
            Singleton<UIPurchasePopup>.Instance.BuyButton.onClick.RemoveAllListeners();
            Singleton<UIPurchasePopup>.Instance.BuyButton.onClick.AddListener(() =>

                {
                    Singleton<Inventory>.Instance.Coins -= 400;
                    Singleton<Inventory>.Instance.Runes++;

                    if (OnPurchased != null)
                    {
                        OnPurchased();
                    }
                });
            
            Singleton<UIPurchasePopup>.Instance.Toggle(true);
        }
    }
    
    private void OnCoinPurchased(int index)
    {
        // Adds the pack's ContentCount in coins and removes its Price in runes. The int cast drops
        // any fraction of Price.
        Singleton<Inventory>.Instance.Coins += _uiStoreCoins[index].ContentCount;
        Singleton<Inventory>.Instance.Runes -=(int)_uiStoreCoins[index].Price;
        
        if (OnPurchased != null)
        {
            OnPurchased();
        }
    }

    
    
    public void BuyRunes()
    {
        // Same exchange as BuyRunesByCoins but applied at once, without the popup and without
        // raising OnPurchased.
        if (Singleton<Inventory>.Instance.Coins >= 400)
        {
            Singleton<Inventory>.Instance.Coins -= 400;
            Singleton<Inventory>.Instance.Runes++;
        }
    }
    
    public void BuyCoins()
    {
        // One rune buys 100 coins. For example, 2 runes and 0 coins become 1 rune and 100 coins.
        if (Singleton<Inventory>.Instance.Runes >= 1)
        {
            Singleton<Inventory>.Instance.Runes--;
            Singleton<Inventory>.Instance.Coins += 100;
        }
    }
}

/// <summary>
/// Event data carrying a number of unlimited energy days, set once through the constructor.
/// </summary>
public class EnergyItemPurchasedArgs
{
    public EnergyItemPurchasedArgs(int unlimitedEnergyDays)
    {
        UnlimitedEnergyDays = unlimitedEnergyDays;
    }

    public int UnlimitedEnergyDays { get; private set; }
}
