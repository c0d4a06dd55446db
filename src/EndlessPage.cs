/*
 * Main page for endless mode. Play opens the start page, the rank icon opens a reward-info
 * overlay, and back closes that overlay before leaving. On Start it wires the buttons and raises
 * the player's rank as far as total score allows. If the rank rose, it plays the top panel's
 * up-rank coroutine from the old rank and saves. It then shows the backup reward popup if any
 * reward or score is left over. Child panels are exposed through read-only properties.
 */
using System.Collections.Generic;
using Sydelio.Common;
using UnityEngine;
using UnityEngine.UI;

public class EndlessPage : PageBase
{
    [SerializeField]
    private ButtonAnimation _btnPlay;
    [SerializeField]
    private ButtonAnimation _btnToRewardList;

    [SerializeField]
    private EndlessShowRewardInfor _showReward;

    [SerializeField]
    private EndlessTopPanel _top;
    [SerializeField]
    private EndlessRewardPopup _rewardPopup;
    [SerializeField]
    private EndlessBotPanel _bot;

    [Header("For up rank")]
    [SerializeField]
    private GameObject _upRankEffect;

    /// <summary>
    /// Rank held before the first promotion of a CheckUpRank pass; passed to DoUpRank.
    /// </summary>
    private int _rankBeforeUp;

    public GameObject UpRankEffect { get { return _upRankEffect; } }
    public EndlessRewardPopup RewardPopup { get { return _rewardPopup; } }
    public EndlessTopPanel Top { get { return _top; } }
    public EndlessBotPanel Bot { get { return _bot; } }

    [ContextMenu("Init")]
    private void Init()
    {
        _btnPlay = transform.Find("BtnStart").GetComponent<ButtonAnimation>();
        _btnToRewardList = transform.Find("TopPanel/RankIcon").GetComponent<ButtonAnimation>();
        _showReward = transform.Find("RewardInfor").GetComponent<EndlessShowRewardInfor>();

        _top = transform.Find("TopPanel").GetComponent<EndlessTopPanel>();
        _rewardPopup = transform.Find("Popup").GetComponent<EndlessRewardPopup>();
        _upRankEffect = transform.Find("UpRankEffect").gameObject;
        _bot = transform.Find("BotPanel").GetComponent<EndlessBotPanel>();
    }

    private void Start()
    {
        _btnPlay.onClick.AddListener(PLay);
        _btnToRewardList.onClick.AddListener(ToRewardList);

        CheckUpRank();
        CheckBackUpReward();
    }

    private void PLay()
    {
        if (UIManager.IsLockClick)
            return;

        SoundController.Instance.RunClickSound();
        UIManager.Instance.StartPage.ShowPage();
    }

    private void ToRewardList()
    {
        if (UIManager.IsLockClick)
            return;

        SoundController.Instance.RunClickSound();
        _showReward.gameObject.SetActive(true);
    }

    /// <summary>
    /// With the overlay open, back closes only the overlay and stays on this page.
    /// </summary>
    public override void HideToBackToPrePage()
    {
        if (_showReward.gameObject.activeInHierarchy)
        {
            _showReward.gameObject.SetActive(false);
        }
        else
        {
            base.HideToBackToPrePage();
        }
    }

    public void CheckUpRank()
    {
        EndlessInfor infor = MonoService<GameData>.Instance.PlayerInfo.PLayerEndlessInfor;
        List<EndlessRankInfor> rankInfors = MonoService<GameData>.Instance.EndlessData.RankInfor;

        if (infor.CurRank <= rankInfors.Count - 1)
        {
            bool isUp = false;

            // Walks the ranks above the current one, stepping CurRank up for each NeededScore the
            // total meets, and stops at the first unmet rank or at the last rank. With NeededScore
            // [0, 100, 300, 600], CurRank 0 and TotalScore 350, CurRank ends at 2, _rankBeforeUp
            // at 0.
            for (int i = infor.CurRank + 1; i < rankInfors.Count; i++)
            {
                if (infor.TotalScore >= rankInfors[i].NeededScore)
                {
                    if (!isUp)
                        _rankBeforeUp = infor.CurRank;

                    infor.CurRank++;
                    isUp = true;
                    if (infor.CurRank >= rankInfors.Count - 1)
                        break;
                }
                else
                {
                    break;
                }
            }

            if (isUp)
            {
                // The animation and save happen only when at least one promotion occurred.
                StartCoroutine(_top.DoUpRank(_rankBeforeUp));
                MonoService<GameData>.Instance.PlayerInfo.SaveData();
            }
        }
    }

    private void CheckBackUpReward()
    {
        BackupData data = MonoService<GameData>.Instance.BackupData;

        // The popup shows if reward counts remain or a score above 0 is left.
        if (data.IsHasReward() || data.EndlessScore > 0)
        {
            _rewardPopup.ShowBackupReward();
        }
    }

    /// <summary>
    /// Context-menu command: it adds one rank with no score check and animates from the last stored
    /// _rankBeforeUp.
    /// </summary>
    [ContextMenu("up rank")]
    private void UpRank()
    {
        MonoService<GameData>.Instance.PlayerInfo.PLayerEndlessInfor.CurRank++;

        StartCoroutine(_top.DoUpRank(_rankBeforeUp));
    }
}
