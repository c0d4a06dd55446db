/*
 * Fills the lower part of the pack popup with the pack's sale artwork, an old price and a sale
 * price, and binds the buy button to a purchase of the key it is given. Artwork and pack data are
 * looked up by the pack type's integer value, so the decor and sale-pack lists must follow the
 * enum order.
 */
using Sydelio.Common;
using System;
using UnityEngine;
using UnityEngine.UI;

public class PackBotPanel : MonoBehaviour
{
    [SerializeField] Image _title;
    [SerializeField] Text _txtOldPrice;
    [SerializeField] Text _txtPrice;
    [SerializeField] ButtonAnimation _btnBuy;
    public void SetBot(PackType type, string iapKey, Action onBuyCompleted)
    {
        var decor = UIManager.Instance.PackPopup.PackDecors[(int)type];
        var pack = MonoService<GameData>.Instance.PackData.ShipSalePacks[(int)type];
        _title.sprite = decor.SaleTitle;
        _title.SetNativeSize();
        _txtPrice.color = decor.PriceColor;

        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            // The old price comes from the pack's base product id; the sale price comes from that
            // id with a remote-config suffix appended.
            _txtOldPrice.text = MonoService<UnityIap>.Instance.GetLocalPrice(pack.IAP, 0m, "$", "USD").localizedPriceString;
            if (type == PackType.ChampionPack || type == PackType.Runner)
            {
                _txtPrice.text = MonoService<UnityIap>.Instance.GetLocalPrice(pack.IAP + RemoteConfigExtra.SaleChampionRunner, 0m, "$", "USD").localizedPriceString;
            }
            else
            {
                _txtPrice.text = MonoService<UnityIap>.Instance.GetLocalPrice(pack.IAP + RemoteConfigExtra.SaleDarkJustice, 0m, "$", "USD").localizedPriceString;
            }
        }
        else
        {
            _txtPrice.text = "$ 0.01";
            _txtOldPrice.text = "$ 0.01";
        }


        // Clearing first keeps one purchase handler per click when the popup is opened again.
        _btnBuy.onClick.RemoveAllListeners();
        _btnBuy.onClick.AddListener(() => { OnBuyClick(iapKey, onBuyCompleted); });
    }

    void OnBuyClick(string key, Action onCompleted)
    {
        MonoService<UnityIap>.Instance.Buy(key, onCompleted);
    }
}
