/*
 * In-app purchase pack setup. It covers two sale packs, each with old and current product keys and
 * a coin bonus. It also holds a VIP pack with a duration, instant and daily gems and a discount,
 * and ship sale packs tied to a ship, a drone and a bonus reward.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "PackData", menuName = "Datas/PackData")]
public class PackData : ScriptableObject
{
    public PackSale DarkPack;
    public PackSale JusticePack;
    public VipPack VipPack;
    public List<ShipSalePack> ShipSalePacks = new List<ShipSalePack>();
}
[Serializable]
public class PackSale
{
    public string OldPackIAP;
    public string PackIAP;
    public int CoinBonus;
}
[Serializable]
public class ShipSalePack
{
    public string PackName;
    public PackType PackType;
    public string IAP;
    public int ShipId;
    public int DroneId;
    public PackBonusReward BonusReward;

    public Sprite BigSaleIcon;
    public Sprite SuperSaleIcon;
    public Sprite SpecialSaleIcon;
}
[Serializable]
public class PackBonusReward
{
    public PackBonusType Type;
    public Sprite Icon;
    public int Number;
}
[Serializable]
public class VipPack
{
    public string Key;
    public int Days;
    public int InstantGem;
    public int GemPerday;
    public float Discount;
}
