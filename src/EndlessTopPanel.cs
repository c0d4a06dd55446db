/*
 * Shows the player's endless rank icon, rank title, total score and best wave, and plays the
 * rank-up animation. The DoUpRank coroutine first lifts the icon out of the panel and tweens it to
 * the centre. It then cross-fades to the new rank's icon, moves it onto the reward popup and opens
 * that popup. MoveRankIconToStartPos returns the icon using the position recorded in Start.
 */
using DG.Tweening;
using Sydelio.Common;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class EndlessTopPanel : MonoBehaviour
{
    [SerializeField] Image _rankIcon;
    [SerializeField] Image _upRankIcon;
    [SerializeField] GameObject _inforIcon;
    [SerializeField] Text _txtRankName;
    [SerializeField] Text _txtScore;
    [SerializeField] Text _txtWave;

    [Header("for up rank")]
    [SerializeField] Sprite _wingEffect;
    [SerializeField] Sprite _goldWingEffect;


    Vector2 _startPos;

    [ContextMenu("Init")]
    void Init() {
        _rankIcon = transform.Find("RankIcon").GetComponent<Image>();
        _txtRankName = transform.Find("TxtInfor/RankName").GetComponent<Text>();
        _txtScore = transform.Find("TxtInfor/ScoreSet/txtScore").GetComponent<Text>();
        _txtWave = transform.Find("TxtInfor/WaveSet/txtWave").GetComponent<Text>();
        _upRankIcon = _rankIcon.transform.Find("UpRankIcon").GetComponent<Image>();
        _inforIcon = _rankIcon.transform.Find("InforIcon").gameObject;
    }

    void Start()
    {
        _startPos = _rankIcon.transform.position;
        GetAllInfor();
    }

    void GetAllInfor()
    {
        var inf = MonoService<GameData>.Instance.PlayerInfo.PLayerEndlessInfor;

        _rankIcon.sprite = MonoService<GameData>.Instance.EndlessData.RankInfor[inf.CurRank].RankIcon;
        _rankIcon.SetNativeSize();

        _txtRankName.text = MonoService<GameData>.Instance.EndlessData.RankInfor[inf.CurRank].Title.ToString().ToUpper();
        // Zero needs its own case because the ##,### format gives an empty string for 0.
        _txtScore.text = inf.TotalScore > 0 ? string.Format("{0:##,###}", inf.TotalScore) : "0";
        _txtWave.text = inf.BestWave.ToString();
    }

    /// <summary>
    /// Ranks 4 and up get the wing sprite, with the gold wing for rank 7. Below rank 4 the sprite
    /// is left unchanged.
    /// </summary>
    void ChangeUpRankEffect() {
        if (MonoService<GameData>.Instance.PlayerInfo.PLayerEndlessInfor.CurRank >= 4)
        {
            _upRankIcon.sprite = _wingEffect;
            if (MonoService<GameData>.Instance.PlayerInfo.PLayerEndlessInfor.CurRank == 7)
            {
                _upRankIcon.sprite = _goldWingEffect;
            }
            _upRankIcon.SetNativeSize();
        }    
    }

    /// <summary>
    /// Timing runs 1.5 s to the centre, then 2.5 s of shaking while the glow fades in and the old
    /// icon fades out. Next comes 2.5 s while the glow fades, then 1.5 s to RankPos, about 8 s in
    /// all. CurRank must already hold the new rank when this starts.
    /// </summary>
    public IEnumerator DoUpRank(int rankBeforeUp)
    {
        var toCenterTime = 1.5f;
        var shineTime = 1.5f + 1f;

        UIManager.Instance.EndlessPage.RewardPopup.gameObject.SetActive(true);

        // Moving to the page's last sibling draws the icon above the page's other elements while
        // it animates.
        _rankIcon.transform.SetParent(UIManager.Instance.EndlessPage.transform);
        _rankIcon.transform.SetAsLastSibling();

        _inforIcon.SetActive(false);

        _rankIcon.transform.DOScale(1.5f, toCenterTime);
        _rankIcon.transform.DOMove(Vector3.zero, toCenterTime);

        yield return Yielders.Get(toCenterTime);

        _rankIcon.transform.DOShakePosition(shineTime, 20f, 20);
        _rankIcon.transform.DOShakeRotation(shineTime, 20f, 20);      

        ChangeUpRankEffect();

        _upRankIcon.DOColor(Color.white, shineTime);
        _rankIcon.DOColor(Color.clear, shineTime);

        yield return Yielders.Get(shineTime);

        UIManager.Instance.EndlessPage.UpRankEffect.SetActive(true);
        _rankIcon.sprite = MonoService<GameData>.Instance.EndlessData.RankInfor[MonoService<GameData>.Instance.PlayerInfo.PLayerEndlessInfor.CurRank].RankIcon;
        _rankIcon.SetNativeSize();     

        _upRankIcon.DOColor(Color.clear, shineTime);
        // Set at once, so the new icon shows right after the earlier fade to clear.
        _rankIcon.color = Color.white;

        yield return Yielders.Get(shineTime);

        _rankIcon.transform.DOMove(UIManager.Instance.EndlessPage.RewardPopup.RankPos, toCenterTime);

        yield return Yielders.Get(toCenterTime);

        UIManager.Instance.EndlessPage.RewardPopup.ShowUpRank(rankBeforeUp);
        _rankIcon.transform.SetParent(UIManager.Instance.EndlessPage.RewardPopup.transform);
    }

    public void MoveRankIconToStartPos() {
        _txtRankName.text = MonoService<GameData>.Instance.EndlessData.RankInfor[MonoService<GameData>.Instance.PlayerInfo.PLayerEndlessInfor.CurRank].Title.ToString().ToUpper();
        _rankIcon.transform.SetParent(transform);
        _inforIcon.SetActive(true);
        UIManager.Instance.EndlessPage.UpRankEffect.SetActive(false);
        // Undoes the 1.5 scale applied by DoUpRank.
        _rankIcon.transform.localScale = Vector3.one;
        _rankIcon.transform.position = _startPos;
    }

    public void SetInforInBackup()
    {
        var inf = MonoService<GameData>.Instance.PlayerInfo.PLayerEndlessInfor;
        _txtScore.text = inf.TotalScore > 0 ? string.Format("{0:##,###}", inf.TotalScore) : "0";
        _txtWave.text = inf.BestWave.ToString();
    }
}
