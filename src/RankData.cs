/*
 * Defines rank tiers as a ScriptableObject asset, created from the Datas/RankData menu, that holds
 * an inspector-edited list of RankInfo entries. Each RankInfo keeps its values in serialized
 * private fields exposed through read-write properties. GetDescription turns the bonus values into
 * multi-line display text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[Serializable]
[CreateAssetMenu(fileName = "RankInfo", menuName = "Datas/RankData")]
public class RankData : ScriptableObject
{
    public List<RankInfo> Infos;
}

[Serializable]
public class RankInfo
{
    [SerializeField] private Sprite _icon;
    [SerializeField] private string _name;
    /// <summary>
    /// Stored as fractions; GetDescription multiplies by 100 for display.
    /// </summary>
    [SerializeField] private float _perchaseBonus;
    [SerializeField] private float _discount;
    [SerializeField] private bool _isSpinReward;
    [SerializeField] private bool _isDoubleQuest;
    [SerializeField] private bool _isDoubleCoinInCome;
    [SerializeField] private int _lp;

    public RankInfo()
    {
        
    }
    /// <summary>
    /// Sets every field except _lp, which stays 0.
    /// </summary>
    public RankInfo(Sprite icon, string name, float perchaseBonus, float discount, bool isSpinReward,
        bool isDoubleQuest, bool isDoubleCoinInCome)
    {
        _icon = icon;
        _name = name;
        _perchaseBonus = perchaseBonus;
        _discount = discount;
        _isSpinReward = isSpinReward;
        _isDoubleQuest = isDoubleQuest;
        _isDoubleCoinInCome = isDoubleCoinInCome;
    }

    public Sprite Icon
    {
        get { return _icon; }
        set { _icon = value; }
    }

    public string Name
    {
        get { return _name; }
        set { _name = value; }
    }

    public float PerchaseBonus
    {
        get { return _perchaseBonus; }
        set { _perchaseBonus = value; }
    }

    public float Discount
    {
        get { return _discount; }
        set { _discount = value; }
    }

    public bool IsSpinReward
    {
        get { return _isSpinReward; }
        set { _isSpinReward = value; }
    }

    public bool IsDoubleQuest
    {
        get { return _isDoubleQuest; }
        set { _isDoubleQuest = value; }
    }

    public bool IsDoubleCoinInCome
    {
        get { return _isDoubleCoinInCome; }
        set { _isDoubleCoinInCome = value; }
    }

    public int Lp
    {
        get { return _lp; }
        set { _lp = value; }
    }

    /// <summary>
    /// Always lists the purchase bonus and discount, then appends one line per enabled flag; Lp is
    /// not shown. With PerchaseBonus 0.5, Discount 0.25 and only IsDoubleQuest set, the text is the
    /// purchase bonus line with 50 %, the discount line with 25 % and the quest line.
    /// </summary>
    public string GetDescription()
    {
        return $"- Purchase bonus {PerchaseBonus*100} %\n- Discount {Discount*100} %" +
               (IsSpinReward ? "\n- Increase spine reward and change" : "") +
               (IsDoubleQuest ? "\n- Double coin from quest" : "")+
               (IsDoubleCoinInCome ? "\n- Increase 1,5 time coin income" : "");
    }
}
