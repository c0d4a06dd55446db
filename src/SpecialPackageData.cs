/*
 * Holds package offers as a ScriptableObject asset created from the Datas/SpecialPackages menu, in
 * four inspector-edited lists. SpecialPackage bundles coin, gem and fuel amounts with prices, an
 * Iap string and single ship and drone unlock numbers. SpecialUSA carries two unlock numbers per
 * kind, and LoyaltyPoint extends SpecialPackage with LP and ExtraLife amounts.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "SpecialPackages", menuName = "Datas/SpecialPackages")]
public class SpecialPackageData : ScriptableObject
{
    public List<SpecialPackage> SpecialPackages = new List<SpecialPackage>();
    public List<SpecialPackage> FirstBuy = new List<SpecialPackage>();
    public List<SpecialUSA> SpeciallUSA = new List<SpecialUSA>();
    public List<LoyaltyPoint> LoyaltyPoint = new List<LoyaltyPoint>();
}

[Serializable]
public class SpecialPackage
{
    public Sprite Icon;
    public string Content;
    public string Iap;
    public int Coin;
    public int Gem;
    public int Fuel;
    public int RemoveAds;
    public float Price = 0;
    public float OldPrice = 0;
    public string Sale;
    /// <summary>
    /// Both unlock fields default to -1 unless set in the inspector.
    /// </summary>
    public int ShipUnlock = -1;
    public int DroneUnlock = -1;
}

[Serializable]
public class SpecialUSA
{
    public Sprite Icon;
    public string Content;
    public string Iap;
    public int Coin;
    public int Gem;
    public int Fuel;
    public float Price = 0;
    public float OldPrice = 0;
    public string Sale;
    /// <summary>
    /// Each array starts with two entries of -1.
    /// </summary>
    public int[] ShipUnlock = new int[] {-1, -1} ;
    public int[] DroneUnlock = new int[] {-1, -1};
}

[Serializable]
public class LoyaltyPoint : SpecialPackage
{
    public int LP;
    public int ExtraLife;
}
