/*
 * Assigns the regional package data to the item views in order, stopping at whichever list is
 * shorter.
 */
using UnityEngine;
using Sydelio.Common;

public class USASpecialPackage : MonoBehaviour
{
    public SpecialItemUSAItem[] Items;

    private void Start()
    {
        for (int i = 0; i < Items.Length && i < MonoService<GameData>.Instance.SpecialData.SpeciallUSA.Count; i++)
        {
            Items[i].Package = MonoService<GameData>.Instance.SpecialData.SpeciallUSA[i];
        }
    }
}
