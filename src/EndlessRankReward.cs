/*
 * One reward cell with an icon and a number. It can be filled four ways: the next rank's reward at
 * Id, an entry of a given list at Id, a game-over reward by icon index, or an up-rank reward from
 * a given sprite. The up-rank path also sets Id to the treasure type. Two context menus wire
 * references: Init for a cell with an "Icon" child, InitForBox for a cell whose own Image is the
 * icon.
 */
using System;
using System.Collections.Generic;
using Sydelio.Common;
using UnityEngine;
using UnityEngine.UI;

public class EndlessRankReward : MonoBehaviour
{
    [SerializeField]
    private int _id;

    [SerializeField]
    private Image _icon;
    [SerializeField]
    private Text _txtNum;

    public int Id { get { return _id; } set { _id = value; } }

    [ContextMenu("Init")]
    private void Init()
    {
        _icon = transform.Find("Icon").GetComponent<Image>();
        _txtNum = transform.Find("txtNumber").GetComponent<Text>();
    }

    [ContextMenu("Init for box up rank")]
    private void InitForBox()
    {
        _icon = transform.GetComponent<Image>();
        _txtNum = transform.Find("txtNumber").GetComponent<Text>();
    }

    public void GetNextRankReward()
    {
        EndlessInfor infor = MonoService<GameData>.Instance.PlayerInfo.PLayerEndlessInfor;
        // Reads rank CurRank + 1, so the caller must make sure the player isn't at the last rank,
        // as EndlessBotPanel does.
        EndlessRewardInfor rewardInfor = MonoService<GameData>.Instance.EndlessData.RankInfor[infor.CurRank + 1].Rewards[_id];

        _icon.sprite = rewardInfor.Icon;
        _txtNum.text = rewardInfor.Number.ToString();
    }

    public void GetReward(List<EndlessRewardInfor> lsReward)
    {
        var reward = lsReward[_id];
        _icon.sprite = reward.Icon;
        _txtNum.text = reward.Number.ToString();
        // Bomb icons are sized to height 100, all others to 80.
        GameHelper.SetSizeFollowHeight(_icon, lsReward[_id].Type == EndlessRewardType.Bomb ? 100 : 80);
    }

    public void GetGameOverReward(int iconId, int number)
    {
        _icon.sprite = MonoService<GameData>.Instance.EndlessData.RewardIcons[iconId];
        // iconId is compared against TreasureType values: Clover gets height 120, and other icons
        // get 100.
        GameHelper.SetSizeFollowHeight(_icon, iconId == (int)TreasureType.Clover ? 120 : 100);
        _txtNum.text = number.ToString();
    }

    public void GetUpRankReward(Sprite icon, int number, TreasureType treasureType)
    {
        _icon.sprite = icon;
        _txtNum.text = number.ToString();

        // Id is overwritten with the treasure type's numeric value.
        _id = (int)treasureType;
    }
}
