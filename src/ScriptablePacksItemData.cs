/*
 * Purchase packs, each listing a product key, the items it grants with icons and counts, a price
 * and a percent value.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName ="PacksItemData",menuName ="Datas/PacksItemData")]
public class PacksItemData:ScriptableObject
{
    public List<PackItemIap> Packs;
}
[Serializable]
public class ItemGetIap
{
    public Sprite ItemIcon;
    public TypeReward TypeReward;
    public int Number;
}

[Serializable]
public class PackItemIap
{
    public string Iap;
    public List<ItemGetIap> Packs;
    public float Price;
    public float Percent;
}
