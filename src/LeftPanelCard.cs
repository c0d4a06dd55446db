/*
 * Fills a card detail panel with icon, star-based frame, level, info and name, or hides it for a
 * null item.
 */
using UnityEngine;
using UnityEngine.UI;

public class LeftPanelCard : MonoBehaviour
{

    public IItemShowable Data;
    [SerializeField] private Image _mainImg;
    [SerializeField] private Image _bound;
    [SerializeField] private Text _level;
    [SerializeField] private Text _info;
    [SerializeField] private Text _name;


    public void ShowInformation(IItemShowable newItem)
    {
        if (newItem == null)
        {
            gameObject.SetActive(false);
            return;
        }
        gameObject.SetActive(true);
        Data = newItem;

        _mainImg.sprite = newItem.IconShow;
        // Frames are indexed by star count minus one, so one star uses entry 0; the count must be
        // at least 1 and within BoundCards.
        _bound.sprite = DataConfig.Instance.BoundCards[newItem.NumberStarShow - 1];
        _level.text = newItem.LevelShow;
        _info.text = newItem.Info;
        _name.text = newItem.NameShow;

        if (!gameObject.activeInHierarchy)
        {
            gameObject.SetActive(true);
        }
    }
}
