using Sydelio.Common;

/// <summary>
/// Price text. With canDiscount, a VIP player sees the price after the VIP discount, as
/// PlayerInfo charges it.
/// </summary>
public static class PriceShower
{
    public static string ShowPrice(int price, bool canDiscount = false)
    {
        var gameData = MonoService<GameData>.Instance;
        if (canDiscount && gameData.PlayerInfo.PlayerProfile.IsVip)
        {
            price = (int)((price * (100 - gameData.PackData.VipPack.Discount)) / 100.0f);
            if (price < 1) price = 1;
        }
        return price.ToString();
    }
}
