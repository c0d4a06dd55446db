using UnityEngine;

/// <summary>
/// What the equipment lists show of a ship, drone or card.
/// </summary>
public interface IItemShowable
{
    int OrderInList { get; }
    Sprite IconShow { get; }
    string NameShow { get; }
    string DescriptionShow { get; }
    int NumberStarShow { get; }
    string LevelShow { get; }
    bool IsSelected { get; set; }
    string Info { get; }
    string GetShortInfo { get; }
    CardType CardType { get; }
    bool IsEquip { get; }
}
