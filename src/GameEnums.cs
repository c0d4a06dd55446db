/*
 * The game's enums. Where the code casts an enum to an index or to another enum, the order below
 * is the one those casts need; the comment on each says which.
 */
// Two pairs of names stand for one enum: ShipUpgradeData.Event (SpecialEvent) is compared with
// TypeBuyShip.Chest, and EquipmentPage.TypeShop (TypeCardPage) with ShopType.Card.
global using TypeBuyShip = SpecialEvent;
global using ShopType = TypeCardPage;

/// <summary>
/// The code names the one Normal mode three ways: a level is started as Normal, while the high score,
/// the win popup and the pause popup look for NormalLevel and PlayLevel.
/// </summary>
public enum ModePlay
{
    Normal,
    NormalLevel = Normal,
    PlayLevel = Normal,
    Endless,
    Boss,
    Halloween
}

/// <summary>
/// Coin, Gem and Fuel come first, in HalloweenRewardType's order, because HalloweenReward casts
/// those three straight to TypeReward. Gold and Gas are the quest names of Coin and Fuel.
/// </summary>
public enum TypeReward
{
    Coin,
    Gem,
    Fuel,
    Item3,
    Item5,
    Item10,
    Bomb,
    Ship,
    NONE,
    Gold = Coin,
    Gas = Fuel
}

public enum TypeQuest
{
    PlayGame,
    CompleteNewLevel,
    ClearZone,
    PlayerDie,
    UseItem,
    GetDailyReward
}

/// <summary>
/// Chests 0 to 2 index Inventory.Treasures and TreasureData.lsTreasureInfor, and follow endless
/// reward slots 6 to 8.
/// </summary>
public enum TreasureType
{
    Bad,
    Normal,
    Good,
    Clover
}

/// <summary>
/// The eight outcomes of one chest slot: card tiers 0 to 4 (StarType 1 to 5), then coin, gem and
/// fuel, as TreasurePage rolls them.
/// </summary>
public enum TreasureReward
{
    Common,
    Rare,
    Epic,
    Heroic,
    Legendary,
    Coin,
    Gem,
    Fuel
}

/// <summary>
/// Indexes ShipSalePacks, PackDecors and the PackController children; the first two show a
/// single bonus.
/// </summary>
public enum PackType
{
    DarkPack,
    JusticePack,
    ChampionPack,
    Runner
}

/// <summary>
/// RemoteConfigExtra.SaleTitle cast to this.
/// </summary>
public enum PackTitle
{
    BigSale,
    SuperSale,
    SpecialSale
}

/// <summary>
/// A chest's card-type rates (TreasureData.lsCardRate) are indexed in this order. Drone and None
/// are never drawn.
/// </summary>
public enum CardType
{
    CoinBonus,
    CombatPower,
    CooldownBomb,
    Shield,
    Missiles,
    POW,
    Life,
    Drone,
    None
}

/// <summary>
/// Also the tab index of the equipment page (drone tab 0, ship tab 1, card tab 2).
/// </summary>
public enum EquipmentType
{
    Drone,
    Ship,
    Card
}

/// <summary>
/// Indexes BackupData.EndlessReward: 0 and 1 are paid as currency, 2 to 5 are start items 0 to 3,
/// 6 to 8 are chests.
/// </summary>
public enum EndlessRewardType
{
    Coin,
    Gem,
    Item3,
    Item5,
    Item10,
    Bomb,
    BadBox,
    NormalBox,
    GoodBox
}

/// <summary>
/// Stars start at 1: a card's frame is BoundCards[(int)Star - 1].
/// </summary>
public enum StarType
{
    Common = 1,
    Rare,
    Epic,
    Heroic,
    Legendary
}

public enum WaveType
{
    Normal,
    Boss,
    GiftBox,
    Rock
}

/// <summary>
/// None leaves the enemies still once they are in place.
/// </summary>
public enum IdleType
{
    None,
    StayAndJump,
    TwoPartX,
    TwoPartY,
    WaveJump,
    Random,
    Switch,
    RandomSwitch,
    Around,
    MoveX,
    MoveXY
}

/// <summary>
/// The first three are cast to TypeReward; values above 2 are items, not currency.
/// </summary>
public enum HalloweenRewardType
{
    Coin,
    Gem,
    Fuel,
    Box,
    Plane
}

/// <summary>
/// Indexes Inventory.HalloweenItems and HalloweenData.itemInfor, in HalloweenItemRate's order.
/// </summary>
public enum HalloweenItemType
{
    Common,
    Rare,
    Epic,
    Heroic,
    Legendary
}

public enum AvatarMissionType
{
    DefeatBoss,
    DefeatHalloweenBoss
}

/// <summary>
/// Gift codes in the boss battle data: 1, 2 and 3.
/// </summary>
public enum GiftBossBattleType
{
    Bad = 1,
    Normal,
    Good
}

/// <summary>
/// Card is the old name of None: browsing, as opposed to picking upgrade ingredients.
/// </summary>
public enum TypeCardPage
{
    None,
    Upgrade,
    Card = None
}

/// <summary>
/// The sort button steps to the next value and wraps from Level to 0: Level, Type, Rarety.
/// </summary>
public enum TypeSortCard
{
    Type,
    Rarety,
    Level
}

public enum TypeShoot
{
    Buttle,
    Laser
}

/// <summary>
/// How a ship is got. Only Chest ships are bought with coins or gems.
/// </summary>
public enum SpecialEvent
{
    Chest,
    Halloween
}

public enum ShopClose
{
    Main,
    Level,
    FightHome
}

public enum KindOfNotiBottomBar
{
    Mission,
    Achievement
}

/// <summary>
/// Matched against the page names in the stack, so each must be part of its page's name.
/// </summary>
public enum RemovePageNameFromStack
{
    StartPage,
    BossBattlePage
}

public enum CoinShopType
{
    Coin,
    Gem,
    Fuel
}

public enum ShopCoinBuyType
{
    Iap,
    Gem,
    Video
}

public enum PackBonusType
{
    Coin,
    Box
}

/// <summary>
/// Drop ids: the item that a wave drops and ItemCheckRegion reads back.
/// </summary>
public enum ItemType
{
    Power,
    LevelUp,
    ChangeShip,
    Halloween
}

/// <summary>
/// Shown upper-cased as the endless rank title.
/// </summary>
public enum EndlessRank
{
    Bronze,
    Silver,
    Gold,
    Platinum,
    Diamond,
    Master
}

public enum Region
{
    None,
    USA
}

public enum PageAppearMode
{
    None
}
