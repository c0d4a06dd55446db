/*
 * Gives scene code one place to fetch shared icons, text colors, button and box sprites through
 * the static Instance set in Awake.
 */
using UnityEngine;

public class DataConfig : MonoBehaviour
{
    /// <summary>
    /// Set only in Awake, so it is null until this component wakes, and a second DataConfig that
    /// wakes later replaces the first.
    /// </summary>
    public static DataConfig Instance;
        // Currency icon 
        [Header("Currency Icon")] public Sprite GemSprite;

    public Sprite CoinSprite;
    public Sprite FuelSprite;

    // Bound Cards
    public Sprite BombSprite;
    [Header("Bound card")] public Sprite[] BoundCards;
    public Sprite[] BoundIconCards;
    public Sprite[] BoundRewardIconCards;
    [Header("Color text")] public Color GemColor;
    public Color GemPriceColor;
    public Color GoldColor;
    public Color FuelColor;
    public Color VideoColor;
    public Color DolarColor;
    public Color WarningColor;
    public Color AlphaZeroColor;
    public Color ColorLevelCantPlay;
    public Color SelectedTxtColor;
    public Color DeselectedTxtColor;

    [Header("Button")] public Sprite BtnActiveBlue;
    public Sprite BtnActiveYellow;
    public Sprite BtnDeactiveGray;
    public Sprite BtnDeactiveDark;
    [Header("Box Sprite")]
    public Sprite BadBoxSprite;
    public Sprite NormalBoxSprite;
    public Sprite GoodBoxSprite;

    private void Awake()
    {
        Instance = this;
    }
    [ContextMenu("Change")]
    public void ChangeToWhite()
    {
        GemColor = Color.white;
        GoldColor = Color.white;
        FuelColor = Color.white;
        VideoColor = Color.white;
        DolarColor = Color.white;
    }
}
