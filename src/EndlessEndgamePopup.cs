/*
 * End-of-run popup for endless mode, with two states: a make-sure prompt and a game-over summary.
 * GameOver computes the shown score, shows the coin count from EndlessReward[0] and lists the
 * other nonzero rewards. It then calls FinishEndless, shows the round and best wave, and finally
 * calls EarnEndlessReward. CalculateScore compares against BestWave before FinishEndless runs. Yes
 * zeroes the score and goes to the summary. No hides the popup and invokes OnNoClick.
 */
using System;
using Sydelio;
using Sydelio.Common;
using UnityEngine;
using UnityEngine.UI;

public class EndlessEndgamePopup : MonoBehaviour
{
    [SerializeField]
    private GameObject _gameOverPopup;
    [SerializeField]
    private GameObject _makeSurePopup;

    [Header("For make sure popup")]
    [SerializeField]
    private ButtonAnimation _btnYes;
    [SerializeField]
    private ButtonAnimation _btnNo;

    [Header("For gameover")]
    [SerializeField]
    private Text _txtRound;
    [SerializeField]
    private Text _txtBestRound;
    [SerializeField]
    private Text _txtScore;
    [SerializeField]
    private Text _txtCoin;
    [SerializeField]
    private GameObject _scoreSub;

    [SerializeField]
    private Transform _rewardList;
    [SerializeField]
    private EndlessRankReward _reward;
    [SerializeField]
    private ButtonAnimation _btnClaim;

    /// <summary>
    /// Invoked with no null check, so it must be set before No is pressed.
    /// </summary>
    public Action OnNoClick;

    /// <summary>
    /// Its value is added as a listener in Start, so a later assignment does not change what the
    /// claim button calls.
    /// </summary>
    public UnityEngine.Events.UnityAction OnClaimClick;

    [ContextMenu("Init")]
    private void Init()
    {
        _gameOverPopup = transform.Find("GameOverPopup").gameObject;
        _txtScore = _gameOverPopup.transform.Find("TxtSet/txtScore").GetComponent<Text>();
        _txtBestRound = _gameOverPopup.transform.Find("TxtSet/txtBestRound").GetComponent<Text>();
        _txtCoin = _gameOverPopup.transform.Find("TxtSet/txtCoin").GetComponent<Text>();
        _txtRound = _gameOverPopup.transform.Find("TxtSet/txtRound").GetComponent<Text>();
        _scoreSub = _txtScore.transform.Find("txtSub").gameObject;

        _rewardList = _gameOverPopup.transform.Find("RewardList").transform;
        _btnClaim = _gameOverPopup.transform.Find("btnClaim").GetComponent<ButtonAnimation>();
        _reward = _rewardList.transform.Find("Reward").GetComponent<EndlessRankReward>();

        _makeSurePopup = transform.Find("MakeSurePopup").gameObject;
        _btnNo = _makeSurePopup.transform.Find("btnNo").GetComponent<ButtonAnimation>();
        _btnYes = _makeSurePopup.transform.Find("btnYes").GetComponent<ButtonAnimation>();
    }

    private void Start()
    {
        _btnNo.onClick.AddListener(OnBtnNoClick);
        _btnYes.onClick.AddListener(OnBtnYesClick);
        _btnClaim.onClick.AddListener(OnClaimClick);
    }

    private void CalculateScore()
    {
        BackupData data = MonoService<GameData>.Instance.BackupData;

        // CurrentEndless + 1 is the round number shown in _txtRound. Reaching the best wave keeps
        // the full score. Otherwise the score is cut to 30% rounded up and written back to
        // BackupData: 1000 becomes 300, and 7 becomes ceil(2.1) = 3.
        if (Singleton<EndlessModeControler>.Instance.CurrentEndless + 1
            >= MonoService<GameData>.Instance.PlayerInfo.PLayerEndlessInfor.BestWave)
        {
            _scoreSub.SetActive(false);

            _txtScore.text = string.Format("{0:##,###}", data.EndlessScore);
        }
        else
        {
            _scoreSub.SetActive(true);

            data.EndlessScore = Mathf.CeilToInt(data.EndlessScore * 0.3f);

            _txtScore.text = string.Format("{0:##,###}", data.EndlessScore);
        }

        // "##,###" formats 0 as an empty string, so 0 is written out directly.
        if (data.EndlessScore == 0)
        {
            _txtScore.text = data.EndlessScore.ToString();
        }
    }

    private void ShowReward()
    {
        BackupData backupData = MonoService<GameData>.Instance.BackupData;

        // The first nonzero reward reuses the template cell, and each later one gets an
        // instantiated copy under _rewardList. Index i doubles as the icon id.
        bool hasClone = false;
        bool hasReward = false;
        // Index 0 is the coin count shown separately. Each index from 1 onward picks its icon from
        // RewardIcons.
        for (int i = 1; i < backupData.EndlessReward.Count; i++)
        {
            if (backupData.EndlessReward[i] > 0)
            {
                EndlessRankReward newReward;

                if (!hasClone)
                {
                    newReward = _reward;
                    hasClone = true;
                }
                else
                {
                    newReward = Instantiate(_reward, _rewardList);
                }

                newReward.GetGameOverReward(i, backupData.EndlessReward[i]);
                hasReward = true;
            }
        }

        // With no rewards the template is hidden. For example, EndlessReward [50, 0, 3, 0, 2]
        // shows 50 coins, the template as index 2 x3, and one clone as index 4 x2.
        if (!hasReward)
            _reward.gameObject.SetActive(false);
    }

    public void GameOver()
    {
        _makeSurePopup.SetActive(false);
        _gameOverPopup.SetActive(true);

        CalculateScore();
        _txtCoin.text = MonoService<GameData>.Instance.BackupData.EndlessReward[0].ToString();
        ShowReward();

        MonoService<GameData>.Instance.PlayerInfo.FinishEndless();

        _txtRound.text = (Singleton<EndlessModeControler>.Instance.CurrentEndless + 1).ToString();
        _txtBestRound.text = MonoService<GameData>.Instance.PlayerInfo.PLayerEndlessInfor.BestWave.ToString();

        // This runs last, after every read of BackupData for display.
        MonoService<GameData>.Instance.BackupData.EarnEndlessReward();
    }

    public void MakeSure()
    {
        _gameOverPopup.SetActive(false);
        _makeSurePopup.SetActive(true);
    }

    private void OnBtnYesClick()
    {
        // Zeroing the score makes the summary show 0. _scoreSub is hidden afterwards because
        // CalculateScore may turn it on when the best wave wasn't reached.
        MonoService<GameData>.Instance.BackupData.EndlessScore = 0;
        GameOver();
        _scoreSub.SetActive(false);
    }

    private void OnBtnNoClick()
    {
        gameObject.SetActive(false);
        OnNoClick();
    }
}
