/*
 * Serializable data for one store entry: its buy button, price label, price and the amount it
 * grants. UIStore compares the price against runes and adds the amount as coins.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class UIStoreItem
{
    [SerializeField] private Button _buyButton;
    [SerializeField] private Text _priceText;
    [SerializeField] private float _price;
    [SerializeField] private int _contentCount;

    public Button BuyButton { get { return _buyButton; } }
    public Text PriceText { get { return _priceText; } }
    public float Price { get { return _price; } }
    public int ContentCount { get { return _contentCount; } }
}
