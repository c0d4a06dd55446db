/*
 * Fills one bonus slot with an icon and an optional count; without a count, the label is hidden
 * and the icon is moved to the centre of its parent.
 */
using UnityEngine;
using UnityEngine.UI;

public class PackBonusItem : MonoBehaviour
{
    [SerializeField] Image _icon;
    [SerializeField] Text _txtNumber;

    public void SetItem(Sprite icon, int number, bool isHasNumber = true)
    {
        _icon.sprite = icon;
        GameHelper.SetSizeFollowWidth(_icon, 135);
        if (isHasNumber)
        {
            _txtNumber.text = number.ToString();
        }
        else
        {
            _txtNumber.gameObject.SetActive(false);
            _icon.transform.localPosition = Vector3.zero;
        }
    }
}
