/*
 * Deselects every tab, then selects the one at tabSelect, which must be a valid index.
 */
using UnityEngine;

public class MainTabSelection : MonoBehaviour
{
    public TabScript[] Tabs;

    public void SelectTab(int tabSelect) 
    {
        for (int i = 0; i < Tabs.Length; i++)
        {
            Tabs[i].SetDeselected();
        }
        Tabs[tabSelect].SetSelected();
    }
}
