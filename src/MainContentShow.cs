/*
 * Pushes a list into the scroll pool or refreshes it, holding the tab selector alongside.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MainContentShow : MonoBehaviour
{
    public MainTabSelection Tab;
    public MainContentDataBaseScroll ScrollBase;
    public Action UpdateCardInfo;

    private int _indexSelect;

    //show data from inventory
    public void UpdateItemFromInventory(List<IItemShowable> dataCache, Action update = null)
    {
        ScrollBase.DataShow = dataCache;
        // A null update keeps the previously stored UpdateCardInfo.
        if (update != null)
        {
            UpdateCardInfo = update;
        }
    }

    public void UpdateItemInContent()
    {
        ScrollBase.UpdateAllItem();
    }
}
