/*
 * Holds shop offer configuration as a ScriptableObject asset created from the Datas/ShopCoinData
 * menu, with three SpecialCoinShop entries and the Coins, Gem and Fule lists of ShopCoinInfor.
 * ShopCoinInfor gives an offer's icon, text, Iap string, value, price and buy type.
 * SpecialCoinShop adds OldPrice, a Sale text and a CoinShopType.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "ShopCoinData", menuName = "Datas/ShopCoinData")]
public class ShopCoinData : ScriptableObject
{
    public SpecialCoinShop C;
    public SpecialCoinShop G;
    public SpecialCoinShop F;
    public List<ShopCoinInfor> Coins = new List<ShopCoinInfor>();
    public List<ShopCoinInfor> Gem = new List<ShopCoinInfor>();
    public List<ShopCoinInfor> Fule = new List<ShopCoinInfor>();
}

[Serializable]
public class ShopCoinInfor
{
    public Sprite Icon;
    public string Content;
    public string Iap;
    public int Value;
    public float Price = 0;
    public ShopCoinBuyType BuyType;
}

[Serializable]
public class SpecialCoinShop
{
    public Sprite Icon;
    public string Content;
    public string Iap;
    public int Value;
    public float OldPrice = 0;
    public string Sale;
    public float Price;
    public CoinShopType TypeShop;
    public ShopCoinBuyType BuyType;
}
