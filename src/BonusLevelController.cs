/*
 * Tracks bonus-level keys, which chests were opened, and the reward and ad dialogs. Chests call
 * HasKeys, OpenDialogNoKey and OnChestOpen. Opened chests are only buffered until Goal fires
 * OnGoalTriggerEnter, which writes the key count, marks each chest opened and grants its reward.
 * Watching a rewarded ad through UnityAdsManager adds a key.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class BonusLevelController : MonoBehaviour
{
    [SerializeField] private GameObject GetBonusUI;
    [SerializeField] private GameObject NoKeysUI;
    [SerializeField] private GameObject NoAdsUI;
    [SerializeField] private GameObject GetKeyUI;
    [SerializeField] private Text coinsText;
    [SerializeField] private Text runesText;
    [SerializeField] private Text textKeysNumber;
    private int keysNumber;
    /// <summary>
    /// The key count defaults to 1 when nothing is saved.
    /// </summary>
    private string keysNumberSaveKey = "BonusLevelKeysNumber";
    /// <summary>
    /// Unique names of chests opened this session, waiting to be committed on reaching the goal.
    /// </summary>
    private ArrayList Chests = new ArrayList();
    
    private void Start()
    {
        keysNumber = PlayerPrefs.GetInt(keysNumberSaveKey, 1);
        textKeysNumber.text = keysNumber.ToString();
    }

    private void Update()
    {
        // Pressing the 1 key logs the current coins and runes totals.
        if(Input.GetKeyDown(KeyCode.Alpha1))
            Debug.Log("C " + Singleton<Inventory>.Instance.Coins.ToString() + " R " + Singleton<Inventory>.Instance.Runes.ToString());
    }

    private void OnEnable()
    {
        // Subscriptions are paired with removal in OnDisable so a disabled controller stops
        // receiving ad and goal events.
        UnityAdsManager.OnBonusLevelAdShown += OnBonusLevelAdShown;
        Goal.OnGoalTriggerEnter += OnGoalTriggerEnter;
    }

    private void OnDisable()
    {
        UnityAdsManager.OnBonusLevelAdShown -= OnBonusLevelAdShown;
        Goal.OnGoalTriggerEnter -= OnGoalTriggerEnter;
    }

    public void OnChestOpen(string uniqueName)
    {
        coinsText.text = "30"; //Gui coins hardcoded
        runesText.text = "1";
        // The decrement lives only in memory until OnGoalTriggerEnter or GetKey saves the count.
        keysNumber--;
        textKeysNumber.text = keysNumber.ToString();
        GetBonusUI.SetActive(true);
        Chests.Add(uniqueName);
    }

    public void OnGoalTriggerEnter()
    {
        PlayerPrefs.SetInt(keysNumberSaveKey, keysNumber);
        // Each recorded chest is written as opened (0) and grants 30 coins and 1 rune, matching
        // the fixed values shown in the reward UI.
        for (int i = 0; i < Chests.Count; i++)
        {
            PlayerPrefs.SetInt((string)Chests[i], 0);
            Singleton<Inventory>.Instance.GetTreasure(30, 1);
        }
    }

    public bool HasKeys()
    {
        if (keysNumber > 0)
            return true;
        else
            return false;
    }

    public void OpenDialogNoKey()
    {
        if (!NoKeysUI.activeSelf)
            NoKeysUI.SetActive(true);
    }

    public void GetKey()
    {
        keysNumber += 1;
        textKeysNumber.text = keysNumber.ToString();
        // Saving here also persists any keys already spent on chests this session.
        PlayerPrefs.SetInt(keysNumberSaveKey, keysNumber);
    }

    public void ShowAd()
    {
        if (Singleton<UnityAdsManager>.Instance.IsAdReady())
        {
            Singleton<UnityAdsManager>.Instance.ShowBonusLevelAd();
        }
        else
        {
            // With no ad ready, the no-keys dialog is replaced by the no-ads dialog.
            if (NoKeysUI.activeSelf)
                NoKeysUI.SetActive(false);
            NoAdsUI.SetActive(true);
        }
    }

    /// <summary>
    /// Called via the UnityAdsManager event after the bonus-level ad; closes the no-keys dialog and
    /// grants one key.
    /// </summary>
    public void OnBonusLevelAdShown()
    {
        if (NoKeysUI.activeSelf)
            NoKeysUI.SetActive(false);
        GetKey();
        GetKeyUI.SetActive(true);
    }
}
