/*
 * Shows the endless reward table in a scroll list with a round tab and a rank tab. Each tab
 * retitles the header and rebuilds the list from EndlessData. Cells come from one pool seeded in
 * Start with the template, so switching tabs hides every cell and reuses them. Start opens on the
 * rank list without changing the tab states or the title.
 */
using Sydelio.Common;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class EndlessShowRewardInfor : MonoBehaviour
{
    [SerializeField] private Transform _rewardList;
    [SerializeField] private EndlessRewardCell _rewardCell;
    [SerializeField] private TabScript _roundTab;
    [SerializeField] private TabScript _rankTab;
    [SerializeField] private ButtonAnimation _btnRound;
    [SerializeField] private ButtonAnimation _btnRank;
    [SerializeField] private ScrollRect _rewardPanel;

    [Header("Title setting")]
    [SerializeField] private Image _titleBG;
    [SerializeField] private Text _txtTitle;
    [SerializeField] private Sprite _rankBG;
    [SerializeField] private Sprite _roundBG;
    [SerializeField] private Color _rankColor;
    [SerializeField] private Color _roundColor;
    [SerializeField] private string _rankTitle;
    [SerializeField] private string _roundTitle;

    #region Private Variables

    /// <summary>
    /// Created in Start, so the tab handlers depend on Start having run.
    /// </summary>
    private List<EndlessRewardCell> _lsRewardCell;

    #endregion

    [ContextMenu("Init")]
    void Init() {
        _rewardList = transform.Find("BG/RewardPanel/RewardList").transform;
        _rewardCell = _rewardList.transform.Find("RewardCell").GetComponent<EndlessRewardCell>();
        _titleBG = transform.Find("TitleBG").GetComponent<Image>();
        _txtTitle = _titleBG.transform.Find("txtTitle").GetComponent<Text>();

        _roundTab = transform.Find("BG/TabSet/RoundTab").GetComponent<TabScript>();
        _rankTab = transform.Find("BG/TabSet/RankTab").GetComponent<TabScript>();
        _btnRound = _roundTab.GetComponent<ButtonAnimation>();
        _btnRank = _rankTab.GetComponent<ButtonAnimation>();

        _rewardPanel = _rewardList.parent.GetComponent<ScrollRect>();
    }

    void Start()
    {
        _lsRewardCell = new List<EndlessRewardCell>() { _rewardCell };
        _btnRound.onClick.AddListener(OnRoundTabClick);
        _btnRank.onClick.AddListener(OnRankTabClick);
        CreateRank();
    }

    void OnRoundTabClick() {
        _roundTab.SetSelected();
        _rankTab.SetDeselected();
        TitleSetting(_roundTitle, _roundBG, _roundColor);
        CreateRound();
    }

    void OnRankTabClick()
    {
        _rankTab.SetSelected();
        _roundTab.SetDeselected();
        TitleSetting(_rankTitle, _rankBG, _rankColor);
        CreateRank();
    }

    void TitleSetting(string title, Sprite titleBG, Color titleColor) {
        _titleBG.sprite = titleBG;
        _txtTitle.text = title;
        _txtTitle.color = titleColor;
    }

    void CreateRound() {
        _lsRewardCell.ForEach(cell => cell.gameObject.SetActive(false));

        for (int i = 0; i < MonoService<GameData>.Instance.EndlessData.RoundRewards.Count; i++)
        {
            var cell = GameConfig.Instance.ItemPool(_rewardCell, _lsRewardCell, _rewardList);

            cell.Id = i;
            // Each cell gets its round index as Id before it loads its data.
            cell.GetRoundRewardInfor();
        }

        // A value of 1 is the top of a vertical ScrollRect, so each rebuild starts at the first
        // row.
        _rewardPanel.verticalNormalizedPosition = 1;
    }

    void CreateRank() {
        _lsRewardCell.ForEach(cell => cell.gameObject.SetActive(false));

        for (int i = 0; i < MonoService<GameData>.Instance.EndlessData.RankInfor.Count; i++)
        {
            var cell = GameConfig.Instance.ItemPool(_rewardCell, _lsRewardCell, _rewardList);

            cell.Id = i;
            cell.GetRankRewardInfor();
        }

        // The cell with Id 0 is hidden, so the first RankInfor entry never shows. With five
        // entries, rows appear for indices 1 to 4.
        _lsRewardCell.Find(x => x.Id == 0).gameObject.SetActive(false);
        _rewardPanel.verticalNormalizedPosition = 1;
    }
}
