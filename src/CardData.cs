/*
 * Holds the card definitions as a ScriptableObject asset: a list of Card entries plus upgrade
 * tables keyed by star rarity. GetInfo turns a definition and a level into a CardInfo for display,
 * rolling each effect value within its variance. The lookup methods map a card type and star to a
 * list index, or map an index to the upgrade table whose Star matches the card's. PlayerCard is
 * the separate per-player record, which refers to a definition by its Index in Cards and stores
 * the level, the experience, the rolled values and the favourite slots.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Data cho thẻ 
/// </summary>
[System.Serializable]
[CreateAssetMenu(fileName = "CardData", menuName = "Datas/CardData")]
public class CardData : ScriptableObject
{
    public List<Card> Cards;
    public List<CardUpgrade> CardUpgradeData;

    /// <summary>
    /// Returns null when index is outside Cards. A level past the card's Levels yields an empty
    /// Numeral list.
    /// </summary>
    public CardInfo GetInfo(int index, int level = 0, bool isRandom = true)
    {
        var cardInfo = new CardInfo();
        if (index < 0 || index >= Cards.Count)
        {
            return null;
        }
        var card = Cards[index];
        cardInfo.Icon = card.Icon;
        cardInfo.IconInGame = card.IconInGame;
        cardInfo.Name = card.Name;
        cardInfo.NameText = card.NameText;
        cardInfo.Description = card.Description;
        cardInfo.Star = card.Star;
        // Lists are reference types, so the CardInfo shares this Levels list with the asset rather
        // than holding a copy.
        cardInfo.Levels = card.Levels;
        // With isRandom, each value is Effect plus a uniform roll in [-VarianceEffect,
        // VarianceEffect]. For example, Effect 10 with variance 2 gives between 8 and 12.
        cardInfo.Numeral = card.GetEffect(level, isRandom).ToList();
        return cardInfo;
    }

    /// <summary>
    /// Returns the first index whose type and star both match, or -1.
    /// </summary>
    public int CardIndex(CardType cardType, StarType star)
    {
        for (var i = 0; i < Cards.Count; i++)
        {
            if (cardType == Cards[i].Name && star == Cards[i].Star)
            {
                return i;
            }
        }
        return -1;
    }

    /// <summary>
    /// Uses the first upgrade table whose Star equals the card's. It returns null when index is not
    /// below Cards.Count or when no table has that star. Level indexes the table's Levels directly.
    /// </summary>
    public CardUpgradeNeeded GetIngredient(int index, int level)
    {
        if (index < Cards.Count)
        {
            for (var i = 0; i < CardUpgradeData.Count; i++)
            {
                if (CardUpgradeData[i].Star == Cards[index].Star)
                {
                    return CardUpgradeData[i].Levels[level];
                }
            }
        }
        return null;
    }

    /// <summary>
    /// This is the same star match as GetIngredient, but it returns the whole table.
    /// </summary>
    public CardUpgrade GetDataCardUpgrade(int index)
    {
        if (index < Cards.Count)
        {
            for (var i = 0; i < CardUpgradeData.Count; i++)
            {
                if (CardUpgradeData[i].Star == Cards[index].Star)
                {
                    return CardUpgradeData[i];
                }
            }
        }
        return null;
    }

    public int HasCard(CardType cardType, StarType star)
    {
        for (var i = 0; i < Cards.Count; i++)
        {
            // A Drone type never matches, so Drone always yields -1 here, unlike in CardIndex.
            if (cardType != CardType.Drone && cardType == Cards[i].Name && star == Cards[i].Star)
            {
                return i;
            }
        }
        return -1;
    }

    /// <summary>
    /// When index is not a position in Cards, no iteration matches and the method falls back to
    /// Common.
    /// </summary>
    public StarType GetStarType(int index)
    {
        for (var i = 0; i < Cards.Count; i++)
        {
            if (index == i)
            {
                return Cards[i].Star;
            }
        }
        return StarType.Common;
    }
    /// <summary>
    /// Pads the list to at least seven entries, each pre-filled by the Card constructor. Existing
    /// entries are left as they are.
    /// </summary>
    [ContextMenu("Init 7")]
    public void Init()
    {
        while (Cards.Count < 7)
        {
            Cards.Add(new Card());
        }
    }
}

[System.Serializable]
public class Card
{
    public Sprite Icon;
    public Sprite IconInGame;

    public CardType Name;
    public string NameText;

    public string Description;
    public StarType Star;
    public bool IsNeedUpdated;

    public List<CardLevel> Levels;

    public Card()
    {
        Levels = new List<CardLevel>();
        // A new card starts with ten levels of three zeroed effects each, 30 values in all.
        while (Levels.Count < 10)
        {
            Levels.Add(new CardLevel());
        }
    }

    /// <summary>
    /// An index past Levels returns an empty list instead of throwing.
    /// </summary>
    public List<float> GetEffect(int index, bool isRandom = true)
    {
        var effects = new List<float>();
        if (index < Levels.Count)
        {
            var datas = Levels[index].Numeral;
            for (var i = 0; i < datas.Count; i++)
            {
                effects.Add(datas[i].Effect + (isRandom ? Random.Range(-datas[i].VarianceEffect, datas[i].VarianceEffect) : 0));
            }
        }
        return effects;
    }

    /// <summary>
    /// Lấy dữ liệu thực sự
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    public List<float> GetRealData(int index)
    {
        var effects = new List<float>();
        if (index < Levels.Count)
        {
            var datas = Levels[index].Numeral;
            for (var i = 0; i < datas.Count; i++)
            {
                effects.Add(datas[i].Effect);
            }
        }
        return effects;
    }
}

[System.Serializable]
public class CardLevel
{
    public List<EffectOfCard> Numeral;

    public CardLevel()
    {
        Numeral = new List<EffectOfCard>();
        // Three slots line up with the Numeral[0] to Numeral[2] reads in CardInfo's text
        // properties.
        for (var i = 0; i < 3; i++)
        {
            Numeral.Add(new EffectOfCard());
        }
    }
}

[System.Serializable]
public class EffectOfCard
{
    public float Effect;
    public float VarianceEffect;
}

[System.Serializable]
public class CardUpgrade
{
    public StarType Star;
    public List<CardUpgradeNeeded> Levels;

    public int GetExpNeeded(int level)
    {
        // Past the last level the requirement is int.MaxValue, so an experience total can never
        // meet it.
        return level < Levels.Count ? Levels[level].ExpNeeded : int.MaxValue;
    }
}

[System.Serializable]
public class CardUpgradeNeeded
{
    public int ExpNeeded;
    public int ExpGet;
    public int GoldCost;
}

/// <summary>
/// Thông tin thẻ tiện cho việc hiển thị
/// </summary>
[System.Serializable]
public class CardInfo : Card, IItemShowable
{
    public int Order;//  -1 là equip
    public int Level;
    public int CurrentExp;
    public List<float> Numeral;

    private string _getBonusLevel;

    public int OrderInList => Order;
    public Sprite IconShow => Icon;
    /// <summary>
    /// Falls back to "Missing" only when NameText is null, not when it is empty.
    /// </summary>
    public string NameShow => NameText ?? "Missing";
    public string DescriptionShow => Description;
    public int NumberStarShow => (int)Star;
    /// <summary>
    /// Level is zero-based, so Level 0 displays as "1".
    /// </summary>
    public string LevelShow => (Level + 1).ToString();
    /// <summary>
    /// The format "0.##" keeps up to two decimals and "0" rounds to a whole number, so 3.14159
    /// shows as "3.14" and 7.6 as "8". Shield reads two values, while Missiles and POW read three.
    /// </summary>
    public string Info
    {
        get
        {
            switch (Name)
            {
                case CardType.CoinBonus:
                    return $"Coin bonus +{Numeral[0]:0.##} %";
                case CardType.CombatPower:
                    return $"Combat power +{Numeral[0]:0}";
                case CardType.CooldownBomb:
                    return $"Decrease cooldown bomb {Numeral[0]:0.##} s";
                case CardType.Shield:
                    return $"Duration: {Numeral[0]:0.##} s\nCooldown: {Numeral[1]:0.##} s";
                case CardType.Missiles:
                    return $"Damage: {Numeral[0]:0.##}\nNumber Missile: {Numeral[1]:0}\nDuration: {Numeral[2]:0}s";
                case CardType.POW:
                    return $"Damage: {Numeral[0]:0.##}\nEnemy kill: {Numeral[1]:0}\nRadius: {Numeral[2]:0.##}";
                case CardType.Life:
                    return $"Enemy kill: {Numeral[0]:0}";
                default:
                    return "Dont have data yet";
            }
        }
    }

    /// <summary>
    /// Shows the same values as Info with a "~" prefix and no labels.
    /// </summary>
    public string GetBonusLevel
    {
        get
        {
            switch (Name)
            {
                case CardType.CoinBonus:
                    return $"~ {Numeral[0]:0.##} %";
                case CardType.CombatPower:
                    return $"~ {Numeral[0]:0}";
                case CardType.CooldownBomb:
                    return $"~ {Numeral[0]:0.##} s";
                case CardType.Shield:
                    return $"~ {Numeral[0]:0.##} s\n~ {Numeral[1]:0.##} s";
                case CardType.Missiles:
                    return $"~ {Numeral[0]:0.##}\n~ {Numeral[1]:0}\n~ {Numeral[2]:0}s";
                case CardType.POW:
                    return $"~ {Numeral[0]:0.##}\n~ {Numeral[1]:0}\n~ {Numeral[2]:0.##}";
                case CardType.Life:
                    return $"~ {Numeral[0]:0}";

                default:
                    return "Dont have data yet";
            }
        }
    }

    /// <summary>
    /// Matches Info except for the shorter CooldownBomb text.
    /// </summary>
    public string GetShortInfo
    {
        get
        {
            switch (Name)
            {
                case CardType.CoinBonus:
                    return $"Coin bonus +{Numeral[0]:0.##} %";
                case CardType.CombatPower:
                    return $"Combat power +{Numeral[0]:0}";
                case CardType.CooldownBomb:
                    return $"Decrease {Numeral[0]:0.##} s";
                case CardType.Shield:
                    return $"Duration: {Numeral[0]:0.##} s\nCooldown: {Numeral[1]:0.##} s";
                case CardType.Missiles:
                    return $"Damage: {Numeral[0]:0.##}\nNumber Missile: {Numeral[1]:0}\nDuration: {Numeral[2]:0}s";
                case CardType.POW:
                    return $"Damage: {Numeral[0]:0.##}\nEnemy kill: {Numeral[1]:0}\nRadius: {Numeral[2]:0.##}";
                case CardType.Life:
                    return $"Enemy kill: {Numeral[0]:0}";
                default:
                    return "Dont have data yet";
            }
        }
    }

    public bool IsSelected { get; set; }

    public CardType CardType => Name;

    public bool IsEquip => Order == -1;

    public override string ToString()
    {
        return $"{Name} | {Star} |  | {LevelShow}";
    }

}

[System.Serializable]
public class PlayerCard
{
    public int Index;

    public int Level;
    public int CurrentExp;
    public List<float> Numeral;
    public List<bool> IsFavorite;

    /// <summary>
    /// Both lists are copied, so editing the copy leaves the source untouched. A null IsFavorite
    /// stays null.
    /// </summary>
    public PlayerCard(PlayerCard playerCard)
    {
        Index = playerCard.Index;
        CurrentExp = playerCard.CurrentExp;
        Level = playerCard.Level;
        Numeral = new List<float>(playerCard.Numeral);
        IsFavorite = playerCard.IsFavorite == null ? null : new List<bool>(playerCard.IsFavorite);
    }

    public PlayerCard(int index)
    {
        Index = index;
        Numeral = new List<float>();
        // Three favourite slots, all initially false. Numeral starts empty.
        IsFavorite = new List<bool>
        {
            false,false,false
        };
    }

    /// <summary>
    /// IsFavorite is left null by this constructor.
    /// </summary>
    public PlayerCard(int index, int exp, int level, List<float> numeral)
    {
        Index = index;
        CurrentExp = exp;
        Level = level;
        Numeral = new List<float>(numeral);
    }

    public void SetData(int exp, int level, List<float> numeral)
    {
        CurrentExp = exp;
        Level = level;
        Numeral = new List<float>(numeral);
    }

    /// <summary>
    /// Clears the slot on the first card found holding it, then sets it on lsAllCard[cardId].
    /// cardId is a list position, not a card's Index field.
    /// </summary>
    public void ChangeFavoriteCard(List<PlayerCard> lsAllCard, int favoriteIndex, int cardId)
    {
        for (var i = 0; i < lsAllCard.Count; i++)
        {
            if (lsAllCard[i].IsFavorite[favoriteIndex])
            {
                lsAllCard[i].IsFavorite[favoriteIndex] = false;
                break;
            }
        }
        lsAllCard[cardId].IsFavorite[favoriteIndex] = true;
    }
}
