/*
 * Item list asset; each item has a name, an icon and separate InRotate and OutRotate sprites.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "ItemsData", menuName = "Datas/ItemsData")]
public class ItemsData : ScriptableObject
{
    public List<ItemData> Items;
}

[Serializable]
public class ItemData
{
    public string Name;
    public Sprite InRotate;
    public Sprite OutRotate;
    public Sprite Icon;
}
