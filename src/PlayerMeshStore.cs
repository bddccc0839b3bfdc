/*
 * Buys the character mesh that PlayerMeshManager loaded last. The cost is taken from the inventory
 * coins, and the mesh is marked as purchased in PlayerPrefs. The index arrives through
 * OnPlayerMeshLoaded, so Buy acts on whichever mesh was loaded last.
 */
using System;

using UnityEngine;

public class PlayerMeshStore : MonoBehaviour
{
    public static event Action OnPurchased;

    /// <summary>
    /// Gives keys such as PurchasedPlayerMeshPlayer[3] for index 3; a stored value of 1 marks the
    /// mesh as owned.
    /// </summary>
    private const string PurchasedPlayerMeshPlayerPrefsFormat = "PurchasedPlayerMeshPlayer[{0}]";

    [SerializeField]
    private int[] _costs;

    private readonly int[] _defaultPlayerMeshIndexes = new int[] { 0, 1, 2, 3, 4, 5 };

    public int _selectedPlayerMeshIndex;

    private void Awake()
    {
        // Reads _costs[2], so the array needs at least three entries when this object wakes.
        Singleton<UIPlayerMeshStore>.Instance.Init(true, _costs[2]);
    }

    private void OnEnable()
    {
        PlayerMeshManager.OnPlayerMeshLoaded += OnPlayerMeshLoaded;
    }

    private void OnDisable()
    {
        PlayerMeshManager.OnPlayerMeshLoaded -= OnPlayerMeshLoaded;
    }

    public void Buy() 
    {
        // Index 1, the mesh PlayerMeshManager starts with, is never charged for here.
        if (_selectedPlayerMeshIndex != 1)
        {
            // _costs is indexed by mesh index, so it needs an entry for every selectable index
            // from 0 to 5.
            int cost = _costs[_selectedPlayerMeshIndex];

            // Example: with 80 coins and a cost of 100, the not-enough-coins panel opens and
            // nothing is charged or marked.
            if (Singleton<Inventory>.Instance.Coins < cost)
            {
                Singleton<UINotEnoughCoins>.Instance.Toggle(true);

                return;
            }

            Singleton<Inventory>.Instance.Coins -= cost;

            SetPurchasedPlayerMesh(_selectedPlayerMeshIndex);

            Singleton<UIPlayerMeshStore>.Instance.Init(true, cost);

            if (OnPurchased != null)
                OnPurchased();
        }
    }

    private void OnPlayerMeshLoaded(PlayerMeshLoadedArgs playerMeshLoadedArgs)
    {
        // A null index keeps the current selection.
        _selectedPlayerMeshIndex = playerMeshLoadedArgs.Index ?? _selectedPlayerMeshIndex;
    }

    /// <summary>
    /// Marks each default index as purchased only where no key exists yet, so saved entries are
    /// left as they are.
    /// </summary>
    private void InitDefaultPlayerMesh()
    {
        for (int i = 0; i < _defaultPlayerMeshIndexes.Length; i++)
        {
            if (!PlayerPrefs.HasKey(string.Format(PurchasedPlayerMeshPlayerPrefsFormat, _defaultPlayerMeshIndexes[i])))
            {
                SetPurchasedPlayerMesh(_defaultPlayerMeshIndexes[i]);
            }
        }
    }

    private void SetPurchasedPlayerMesh(int index)
    {
        string playerPrefsKey = string.Format(PurchasedPlayerMeshPlayerPrefsFormat, index);

        PlayerPrefs.SetInt(playerPrefsKey, 1);
    }
}
