using System;
using System.Collections.Generic;
using Sydelio.Common;
using UnityEngine;

/// <summary>
/// What the player owns besides currency and aircraft: cards not equipped, chests, candy and
/// Halloween items. The whole object is stored as one JSON string under Key.
/// </summary>
[Serializable]
public class Inventory
{
    const string Key = "Inventory";

    public List<PlayerCard> Cards = new List<PlayerCard>();
    /// <summary>
    /// One entry per chest, indexed by TreasureType (Bad, Normal, Good).
    /// </summary>
    public List<PlayerTreasure> Treasures = new List<PlayerTreasure>();
    public int Candies;
    /// <summary>
    /// Item counts indexed by HalloweenItemType.
    /// </summary>
    public List<int> HalloweenItems = new List<int>();
    /// <summary>
    /// 1 once the first Bronze chest has been opened.
    /// </summary>
    public int firstTimeOpenBox;

    public void SaveData()
    {
        PlayerPrefs.SetString(Key, JsonUtility.ToJson(this));
    }

    public void LoadData()
    {
        string data = PlayerPrefs.GetString(Key);
        if (data != string.Empty)
        {
            Inventory temp = JsonUtility.FromJson<Inventory>(data);
            Cards = temp.Cards;
            Treasures = temp.Treasures;
            Candies = temp.Candies;
            HalloweenItems = temp.HalloweenItems;
            firstTimeOpenBox = temp.firstTimeOpenBox;
        }

        if (Cards == null)
        {
            Cards = new List<PlayerCard>();
        }
        if (Treasures == null)
        {
            Treasures = new List<PlayerTreasure>();
        }
        while (Treasures.Count <= (int)TreasureType.Good)
        {
            Treasures.Add(new PlayerTreasure());
        }
        // A new player holds the free Bronze chest that the treasure page shows as "Free".
        if (data == string.Empty)
        {
            Treasures[(int)TreasureType.Bad].num = 1;
        }
        if (HalloweenItems == null)
        {
            HalloweenItems = new List<int>();
        }
        while (HalloweenItems.Count < Enum.GetValues(typeof(HalloweenItemType)).Length)
        {
            HalloweenItems.Add(0);
        }
    }

    public void AddCard(PlayerCard card)
    {
        Cards.Add(card);
    }

    public void RemoveCard(int order)
    {
        Cards.RemoveAt(order);
    }

    /// <summary>
    /// Removed from the highest order down, so each order still points at its card.
    /// </summary>
    public void RemoveCard(List<int> orders)
    {
        var sorted = new List<int>(orders);
        sorted.Sort();
        for (int i = sorted.Count - 1; i >= 0; i--)
        {
            Cards.RemoveAt(sorted[i]);
        }
    }

    /// <summary>
    /// The inventory cards to list (the equipment page puts the equipped card in front itself).
    /// The card at orderSelect is marked selected. While upgrading, the card at orderUpgrade is
    /// left out, since the others are the possible ingredients.
    /// </summary>
    public List<IItemShowable> GetAllCard(int orderUpgrade, int orderSelect)
    {
        var list = new List<IItemShowable>();
        bool isUpgrade = EquipmentPage.TypeShop == TypeCardPage.Upgrade;
        for (int i = 0; i < Cards.Count; i++)
        {
            if (isUpgrade && i == orderUpgrade) continue;
            AddCardInfo(list, Cards[i], i, orderSelect);
        }
        return list;
    }

    void AddCardInfo(List<IItemShowable> list, PlayerCard card, int order, int orderSelect)
    {
        CardInfo info = MonoService<GameData>.Instance.CardData.GetInfo(card.Index, card.Level, false);
        if (info == null) return;
        info.Order = order;
        info.Level = card.Level;
        info.CurrentExp = card.CurrentExp;
        info.Numeral = card.Numeral;
        info.IsSelected = order == orderSelect;
        list.Add(info);
    }

    public void AddTreasure(TreasureType type, int number)
    {
        Treasures[(int)type].num += number;
    }

    public void FirstTimeOpenBox()
    {
        firstTimeOpenBox = 1;
        SaveData();
    }

    public void AddCandy(int number)
    {
        Candies += number;
    }

    public bool UseCandy(int number)
    {
        if (Candies < number) return false;
        Candies -= number;
        return true;
    }

    public bool IsEnoughPumpkin(HalloweenItemType type, int number)
    {
        return HalloweenItems[(int)type] >= number;
    }

    public bool UseHalloweenItem(HalloweenItemType type, int number)
    {
        if (!IsEnoughPumpkin(type, number)) return false;
        HalloweenItems[(int)type] -= number;
        return true;
    }
}

/// <summary>
/// Chests of one type: how many are owned, and how many openings since the last target card
/// (the pity count, which indexes TreasureInfor.lsRate).
/// </summary>
[Serializable]
public class PlayerTreasure
{
    public int num;
    public int time;
}
