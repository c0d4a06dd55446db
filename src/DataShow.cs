/*
 * Shows one player value, chosen by _type, in a text field and keeps it current by subscribing to
 * the matching GameEvent while enabled. Coin and gem changes animate as scrambled numerals over
 * 0.5 seconds. Fuel is written at once as current over maximum, for example 3/5. VIP players
 * instead see an infinity sign and get no fuel subscription.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Sydelio.Common;

public class DataShow : MonoBehaviour
{
    [SerializeField]
    private DataType _type;
    public Text TextShow;
    public GameObject CountDown;

    private void Reset()
    {
        TextShow = GetComponentInChildren<Text>();
    }

    private void OnEnable()
    {
        switch (_type)
        {
            case DataType.Fuel:
                if (MonoService<GameData>.Instance.PlayerInfo.PlayerProfile.IsVip)
                {
                    TextShow.text = "∞";
                }
                else
                {
                    GameEvent.OnFuelChanged += SetData;
                    SetData(MonoService<GameData>.Instance.PlayerInfo.Fuel, PlayerInfo.MaximumFuel);
                }
                break;
            case DataType.Coin:
                GameEvent.OnGoldChanged += SetData;
                SetData(MonoService<GameData>.Instance.PlayerInfo.Gold);
                break;
            case DataType.Gem:
                GameEvent.OnGemChanged += SetData;
                SetData(MonoService<GameData>.Instance.PlayerInfo.Gem);
                break;
        }
    }

    /// <summary>
    /// Removes all three handlers whatever the type. Removing a handler that was never added leaves
    /// an event unchanged, so one path serves every type.
    /// </summary>
    private void OnDisable()
    {
        GameEvent.OnFuelChanged -= SetData;
        GameEvent.OnGoldChanged -= SetData;
        GameEvent.OnGemChanged -= SetData;
    }

    void SetData(int data)
    {
        TextShow.DOText(data.ToString(), .5f, false, ScrambleMode.Numerals).SetEase(Ease.Linear);
    }

    void SetData(int data, int maxData)
    {
        TextShow.text = data + "/" + maxData;
    }

    /// <summary>
    /// Subscribes and writes fuel even for VIP players, replacing the ∞ text. Calling it while
    /// already subscribed adds the handler a second time.
    /// </summary>
    public void SetTxtFuel()
    {
        GameEvent.OnFuelChanged += SetData;
        SetData(MonoService<GameData>.Instance.PlayerInfo.Fuel, PlayerInfo.MaximumFuel);
    }

}

public enum DataType
{
    Fuel,
    Coin,
    Gem
}
