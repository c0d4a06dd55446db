/*
 * Keeps a pool of ItemShow slots cloned from a hidden template under the scroll content. Setting
 * DataShow or calling UpdateAllItem assigns one item per slot. Slots are added but never removed,
 * so extra ones get null data. SetupShowData stores a click handler and passes it to existing and
 * later slots.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MainContentDataBaseScroll : MonoBehaviour
{
    private List<IItemShowable> _dataShow;

    public List<IItemShowable> DataShow
    {
        get { return _dataShow; }
        set
        {
            _dataShow = value;
            FillData();
        }
    }

    [SerializeField] private ItemShow _mainItem;
    [SerializeField] private Transform _mainScroll;

    [SerializeField] private List<ItemShow> _itemShow;

    private Action<IItemShowable> _showDataFunc;



    private void Start()
    {
        _mainItem.gameObject.SetActive(false);
    }

    /// <summary>
    /// Example: with 3 slots and 5 items, 2 slots are cloned; a later list of 2 items leaves slots
    /// 2 to 4 with null. An unset list does nothing.
    /// </summary>
    private void FillData()
    {
        if (_itemShow == null || _dataShow == null)
        {
            return;
        }

        while (_itemShow.Count < _dataShow.Count)
        {
            // New copies come from the template, which Start hides. They receive the click handler
            // that SetupShowData last set, if it has run.
            _itemShow.Add(Instantiate(_mainItem, _mainScroll));
            if (_showDataFunc != null)
            {
                _itemShow[_itemShow.Count - 1].SetShowData(_showDataFunc);
            }
        }

        for (var i = 0; i < _itemShow.Count; i++)
        {
            _itemShow[i].Data = i < _dataShow.Count ? _dataShow[i] : null;
        }
    }

    public void UpdateAllItem()
    {
        FillData();
    }

    public void SetupShowData(Action<IItemShowable> showDataFunc)
    {
        _showDataFunc = showDataFunc;
        for (int i = 0; i < _itemShow.Count; i++)
        {
            _itemShow[i].SetShowData(showDataFunc);
        }
    }
}
