/*
 * Fills one reward slot of a special pack: a null item hides the icon, background and count by
 * tinting them, otherwise the icon and count are shown.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpecialIapItemUI : MonoBehaviour
{
    [SerializeField]
    Image _icon,_gb;
    [SerializeField]
    Text _number;

    public void SetupItemUI(ItemGetIap item)
    {
        if (item == null)
        {

            // The objects stay active; only their colors change.
            _icon.color = DataConfig.Instance.AlphaZeroColor;
            _gb.color = DataConfig.Instance.AlphaZeroColor;
            _number.color = DataConfig.Instance.AlphaZeroColor;

            // Hide all
        }
        else
        {
            _gb.color = Color.white;
            _number.color = Color.white;
            _icon.color = Color.white;
            _icon.sprite = item.ItemIcon;
            GameHelper.SetSizeFollowWidth(_icon, 100);

            // Only these reward types show a count, and only when it is above zero; the format
            // turns 5 into "x 5".
            _number.text = (item.TypeReward == TypeReward.Gem
                || item.TypeReward == TypeReward.NONE
                || item.TypeReward == TypeReward.Fuel
                || item.TypeReward == TypeReward.Item3
                || item.TypeReward == TypeReward.Item5
                || item.TypeReward == TypeReward.Item10
                || item.TypeReward == TypeReward.Bomb) && item.Number > 0 ? item.Number.ToString("'x' #") : string.Empty;



        }
    }
}
