/*
 * Drives the weapon screen, where axes, swords and throwing weapons are browsed in tabs, bought
 * and equipped through the WeaponManager singleton. Each tab pairs a mesh array with a content
 * object whose children are per-weapon buttons, both indexed like the matching WeaponInfos list.
 * Opening a tab calls a View method, which stores the selected type and index in two fields. The
 * button-refresh, equip and buy methods all read those fields afterwards. Buying goes through the
 * shared UIPurchasePopup, and the WeaponManager equipped event redraws the current selection.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UIWeaponScreen : MonoBehaviour
{
    [SerializeField] private Color32 _equippedWeaponTextColor;
    [SerializeField] private Color32 _defaultWeaponTextColor;
    
    [SerializeField] private GameObject[] _axeMeshes;
    [SerializeField] private GameObject[] _swordMeshes;
    [SerializeField] private GameObject[] _throwingMeshes;
    
    [SerializeField] private Text _priceText;
    [SerializeField] private Button _buyButton;
    [SerializeField] private Button _equipButton;
    
    [SerializeField] private GameObject _axeTabContent;
    [SerializeField] private GameObject _swordTabContent;
    [SerializeField] private GameObject _throwingTabContent;
    
    [SerializeField] private Button _axeTabButton;
    [SerializeField] private Button _swordTabButton;
    [SerializeField] private Button _throwingTabButton;
    
    [SerializeField] private GameObject _priceWrap;

    /// <summary>
    /// The current selection. Every View method sets both fields before calling the helpers that
    /// read them.
    /// </summary>
    private WeaponTypes _selectedWeaponType;
    private int _selectedWeaponIndex;

    private string _damageTextFormat = "{0}";
    /// <summary>
    /// Passes the cost through unchanged, so a cost of 250 shows as 250.
    /// </summary>
    private string _priceTextFormat = "{0}";

    private void OnEnable()
    {
        // The OnEnable/OnDisable pair keeps the static event from calling this screen while it is
        // disabled.
        WeaponManager.OnWeaponEquipped += OnWeaponEquipped;
    }

    private void OnDisable()
    {
        WeaponManager.OnWeaponEquipped -= OnWeaponEquipped;
    }

    private void Start()
    {
        // Opens the tab of the equipped main weapon. For any other MainWeaponType, no tab is
        // opened here.
        switch (Singleton<WeaponManager>.Instance.MainWeaponEquippedType)
        {
            case MainWeaponType.Axe:
                OpenAxeTab();
                break;
            case MainWeaponType.Sword:
                OpenSwordTab();
                break;
        }
    }

    public void OpenAxeTab()
    {
        _swordTabContent.SetActive(false);
        _throwingTabContent.SetActive(false);
        
        _axeTabContent.SetActive(true);
        HideGameObjects(_swordMeshes);
        HideGameObjects(_throwingMeshes);
        
        SetTabButtons(_axeTabButton);
        
        // Shows the equipped axe when the main weapon is an axe, otherwise the first axe.
        ViewAxe(Singleton<WeaponManager>.Instance.MainWeaponEquippedType == MainWeaponType.Axe ? Singleton<WeaponManager>.Instance.MainWeaponEquippedIndex : 0);
    }
    
    public void OpenSwordTab()
    {
        _swordTabContent.SetActive(true);
        _throwingTabContent.SetActive(false);
        _axeTabContent.SetActive(false);

        HideGameObjects(_axeMeshes);
        HideGameObjects(_throwingMeshes);
        
        SetTabButtons(_swordTabButton);
        
        ViewSword(Singleton<WeaponManager>.Instance.MainWeaponEquippedType == MainWeaponType.Sword ? Singleton<WeaponManager>.Instance.MainWeaponEquippedIndex : 0);
    }
    
    
    public void OpenThrowingTab()
    {
        _swordTabContent.SetActive(false);
        _throwingTabContent.SetActive(true);
        _axeTabContent.SetActive(false);
        
        HideGameObjects(_axeMeshes);
        HideGameObjects(_swordMeshes);
        
        SetTabButtons(_throwingTabButton);
        
        // The throwing tab always starts on the equipped throwing weapon, since throwing weapons
        // have their own equipped index.
        ViewThrowing(Singleton<WeaponManager>.Instance.ThrowingWeaponEquippedIndex);
    }
    
        
    private void SetTabButtons(Button button)
    {
        _axeTabButton.interactable = true;
        _swordTabButton.interactable = true;
        _throwingTabButton.interactable = true;

        // All tab buttons are re-enabled first, so only the open tab's button ends up disabled.
        button.interactable = false;
    }
    
    
    private void SetTabContentButtons(GameObject tabContent)
    {

        // Every child of tabContent must carry a Button with a Text below it. Each one is reset so
        // that marks from an earlier selection do not remain.
        foreach (Transform tabContentItem in tabContent.transform)
        {
            var button = tabContentItem.GetComponent<Button>();
            button.interactable = true;
            button.GetComponentInChildren<Text>().color = _defaultWeaponTextColor;
        }
        

        // Disables the selected weapon's button. _selectedWeaponIndex must be a valid child index
        // of tabContent.
        var selectedWeaponPurchaseButton = tabContent.transform.GetChild(_selectedWeaponIndex).GetComponent<Button>();
        selectedWeaponPurchaseButton.interactable = false;

        if (_selectedWeaponType == WeaponTypes.Axe || _selectedWeaponType == WeaponTypes.Sword)
        {
            // The cast compares the enums by underlying value, so Axe and Sword must have the same
            // values in MainWeaponType and WeaponTypes. The equipped color is applied only when
            // the open tab holds the equipped main weapon.
            if (_selectedWeaponType == (WeaponTypes) Singleton<WeaponManager>.Instance.MainWeaponEquippedType)
            {
                tabContent.transform.GetChild(Singleton<WeaponManager>.Instance.MainWeaponEquippedIndex)
                    .GetComponentInChildren<Text>().color = _equippedWeaponTextColor;
            }
        }
        else if (_selectedWeaponType == WeaponTypes.Throwing)
        {
            // Throwing weapons have their own equipped slot, so the equipped child in this tab is
            // always colored.
            tabContent.transform.GetChild(Singleton<WeaponManager>.Instance.ThrowingWeaponEquippedIndex).GetComponentInChildren<Text>().color = _equippedWeaponTextColor;
        }
    }


    #region ViewWeapons

    public void ViewAxe(int index)
    {
        HideGameObjects(_axeMeshes);
        _axeMeshes[index].SetActive(true);
        
        _priceText.text = string.Format(_priceTextFormat, Singleton<WeaponManager>.Instance.WeaponInfos[WeaponTypes.Axe][index].Cost);
        
        // Set before SetCurrentWeaponButtons and SetTabContentButtons, which both read these
        // fields.
        _selectedWeaponType = WeaponTypes.Axe;
        _selectedWeaponIndex = index;

        var isPurchased = Singleton<WeaponManager>.Instance.AxeIsPurchased(index);
        var isAvaialable = true;
        
        // Weapons unlock in order. Index 0 is always buyable, and index n only once n-1 is
        // purchased; for example, axe 2 needs axe 1.
        if (index > 0)
        {
            isAvaialable = Singleton<WeaponManager>.Instance.AxeIsPurchased(index-1);
        }

        SetCurrentWeaponButtons(isPurchased, isAvaialable);
        
        SetTabContentButtons(_axeTabContent);
    }

    public void ViewSword(int index)
    {
        HideGameObjects(_swordMeshes);
        _swordMeshes[index].SetActive(true);
        
        _priceText.text = string.Format(_priceTextFormat, Singleton<WeaponManager>.Instance.WeaponInfos[WeaponTypes.Sword][index].Cost);
        
        _selectedWeaponType = WeaponTypes.Sword;
        _selectedWeaponIndex = index;
        
        var isPurchased = Singleton<WeaponManager>.Instance.SwordIsPurchased(index);
        var isAvaialable = true;
        
        if (index > 0)
        {
            isAvaialable = Singleton<WeaponManager>.Instance.SwordIsPurchased(index-1);
        }
        
        SetCurrentWeaponButtons(isPurchased, isAvaialable);
        
        SetTabContentButtons(_swordTabContent);
    }
    
    public void ViewThrowing(int index)
    {
        HideGameObjects(_throwingMeshes);
        _throwingMeshes[index].SetActive(true);
        
        _priceText.text = string.Format(_priceTextFormat, Singleton<WeaponManager>.Instance.WeaponInfos[WeaponTypes.Throwing][index].Cost);
        
        _selectedWeaponType = WeaponTypes.Throwing;
        _selectedWeaponIndex = index;
        
        var isPurchased = Singleton<WeaponManager>.Instance.ThrowingIsPurchased(index);
        var isAvaialable = true;
        
        if (index > 0)
        {
            // Same ordered unlock as axes and swords.
            isAvaialable = Singleton<WeaponManager>.Instance.ThrowingIsPurchased(index-1);
        }
        
        SetCurrentWeaponButtons(isPurchased, isAvaialable);
        
        SetTabContentButtons(_throwingTabContent);
    }

    #endregion

    private void SetCurrentWeaponButtons(bool isPurchased, bool isAvailable)
    {
        // For an unpurchased weapon, the price, price wrap and buy button show, with the buy
        // button usable only if available, and equip is hidden. For a purchased weapon it is the
        // reverse, with equip enabled.
        _priceText.gameObject.SetActive(!isPurchased);

        _buyButton.gameObject.SetActive(!isPurchased);
        _buyButton.interactable = isAvailable;
        
        _equipButton.gameObject.SetActive(isPurchased);
        _equipButton.interactable = true;
        
        _priceWrap.SetActive(!isPurchased);
        
        if (_selectedWeaponType == WeaponTypes.Axe || _selectedWeaponType == WeaponTypes.Sword)
        {
            // Hides equip when the viewed weapon is already the equipped main weapon, for example
            // sword 1 viewed while sword 1 is equipped.
            if (isPurchased && (WeaponTypes)Singleton<WeaponManager>.Instance.MainWeaponEquippedType == _selectedWeaponType && _selectedWeaponIndex == Singleton<WeaponManager>.Instance.MainWeaponEquippedIndex)
            {
                _equipButton.gameObject.SetActive(false);
            }
        }
        else if (_selectedWeaponType == WeaponTypes.Throwing)
        {
            // Throwing compares only the index, against its separate equipped slot.
            if (isPurchased && _selectedWeaponIndex == Singleton<WeaponManager>.Instance.ThrowingWeaponEquippedIndex)
            {
                _equipButton.gameObject.SetActive(false);
            }
  
        }
    }

    private void HideGameObjects(GameObject[] gameObjects)
    {
        foreach (var go in gameObjects)
        {
            go.SetActive(false);
        }
    }
    
    public void EquipSelectedWeapon()
    {
        Singleton<WeaponManager>.Instance.EquipWeapon(_selectedWeaponType, _selectedWeaponIndex);  
        
        // Redraws as purchased and available, then re-reads WeaponManager's equipped values
        // through SetCurrentWeaponButtons and SetTabContentButtons.
        SetCurrentWeaponButtons(true, true); 
        
        switch (_selectedWeaponType)
        {
            case WeaponTypes.Axe:
                SetTabContentButtons(_axeTabContent);
                break;
            case WeaponTypes.Sword:
                SetTabContentButtons(_swordTabContent);
                break;
            case WeaponTypes.Throwing:
                SetTabContentButtons(_throwingTabContent);
                break;
            default:
                // Reached only if _selectedWeaponType holds a value other than the three tabs'
                // types.
                throw new ArgumentOutOfRangeException();
        }
    }
    
    public void BuySelectedWeapon()
    {
        int selectedWeaponCost;
        
        switch (_selectedWeaponType)
        {
            case WeaponTypes.Axe:
               selectedWeaponCost = Singleton<WeaponManager>.Instance.WeaponInfos[WeaponTypes.Axe][_selectedWeaponIndex].Cost;
                break;
            case WeaponTypes.Sword:
                selectedWeaponCost = Singleton<WeaponManager>.Instance.WeaponInfos[WeaponTypes.Sword][_selectedWeaponIndex].Cost;
                break;
            case WeaponTypes.Throwing:
                selectedWeaponCost = Singleton<WeaponManager>.Instance.WeaponInfos[WeaponTypes.Throwing][_selectedWeaponIndex].Cost;
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }

        // With too few coins, shows the not-enough-coins popup instead and leaves the purchase
        // popup untouched.
        if (Singleton<Inventory>.Instance.Coins < selectedWeaponCost)
        {
            Singleton<UINotEnoughCoins>.Instance.Toggle(true);
            return;
        }
        
        // Replacing the popup's listeners makes a click buy only this weapon. The lambda reads
        // _selectedWeaponType and _selectedWeaponIndex when it runs, while selectedWeaponCost is
        // the value computed here.
        Singleton<UIPurchasePopup>.Instance.BuyButton.onClick.RemoveAllListeners();
        Singleton<UIPurchasePopup>.Instance.BuyButton.onClick.AddListener(() => 
        {  
           Singleton<WeaponManager>.Instance.BuyWeapon(_selectedWeaponType, _selectedWeaponIndex, selectedWeaponCost); 
         });
        
        Singleton<UIPurchasePopup>.Instance.Toggle(true);
    }

    private void OnWeaponEquipped()
    {
        // Redraws the current selection so the buy, equip and color marks follow WeaponManager's
        // equipped state.
        switch (_selectedWeaponType)
        {
            case WeaponTypes.Axe:
                ViewAxe(_selectedWeaponIndex);
                break;
            case WeaponTypes.Sword:
                ViewSword(_selectedWeaponIndex);
                break;
            case WeaponTypes.Throwing:
                ViewThrowing(_selectedWeaponIndex);
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }
    }
}
