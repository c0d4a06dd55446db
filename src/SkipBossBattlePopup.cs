using Sydelio.Common;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Offered when the boss just arrived is one the player already passed in this mode: skip it for
/// its GemSkipPrice (the boss dies at once and gives its rewards), or fight it.
/// </summary>
public class SkipBossBattlePopup : MonoBehaviour
{
    [SerializeField] private Text _txtPrice;
    [SerializeField] private ButtonAnimation _btnSkip;
    [SerializeField] private ButtonAnimation _btnFight;

    private UnityAction _startAttack;
    private UnityAction _destroyBoss;

    private void Awake()
    {
        _btnSkip.onClick.AddListener(OnSkipClick);
        _btnFight.onClick.AddListener(OnFightClick);
    }

    private int SkipPrice
    {
        get { return BossBattleLoader.GetCurrentBossInfomation().GemSkipPrice; }
    }

    public void SetActionSkipBossBattle(UnityAction startAttackBeforeHidePage, UnityAction destroyBoss)
    {
        _startAttack = startAttackBeforeHidePage;
        _destroyBoss = destroyBoss;
        _txtPrice.text = PriceShower.ShowPrice(SkipPrice);
        gameObject.SetActive(true);
    }

    private void OnSkipClick()
    {
        SoundController.Instance.RunClickSound();
        if (MonoService<GameData>.Instance.PlayerInfo.UseGem(SkipPrice))
        {
            Hide();
            _destroyBoss();
        }
        else
        {
            UIManager.Instance.Announce.StartAnnounce("You don't have enough funds! \nDo you want to get more ?", TypeReward.Gem);
        }
    }

    private void OnFightClick()
    {
        SoundController.Instance.RunClickSound();
        Hide();
        _startAttack();
    }

    private void Hide()
    {
        gameObject.SetActive(false);
        UIManager.Instance.PopupPage.HideToNextToNewPage();
    }
}
