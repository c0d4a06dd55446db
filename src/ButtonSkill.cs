/*
 * Skill button of the game page. The bomb button throws a bomb (item 3), or launches the missiles
 * when the Missiles card is equipped; its cooldown is shortened by the CooldownBomb card. The card
 * button uses the equipped card's active skill: the Shield (with the card's own cooldown) or the
 * POW once it has charged. At the start of a run it hands the POW and Missiles cards their values.
 */
using Sydelio;
using Sydelio.Common;
using UnityEngine;
using UnityEngine.UI;

public class ButtonSkill : MonoBehaviour
{
    [SerializeField] private Button _button;
    /// <summary>
    /// Shows the cooldown left, full when the skill was just used.
    /// </summary>
    [SerializeField] private Image _cooldownMask;
    [SerializeField] private bool _isCardSkill;
    [SerializeField] private float _cooldown = 10f;

    private float _cooldownLeft;
    private float _cooldownTime = 1f;

    private void Start()
    {
        _button.onClick.AddListener(UseSkill);

        var card = MonoService<GameData>.Instance.GetInformationCard();
        var numeral = MonoService<GameData>.Instance.PlayerInfo.Card.Numeral;
        if (card != null && card.Name == CardType.POW)
        {
            Singleton<CardEffectController>.Instance.SetDataPow(numeral);
        }
        if (card != null && card.Name == CardType.Missiles)
        {
            Singleton<CardEffectController>.Instance.SetDataMissile(numeral);
        }

        // The card button shows only for a card with an active skill.
        if (_isCardSkill && (card == null || card.Name != CardType.Shield && card.Name != CardType.POW))
        {
            gameObject.SetActive(false);
        }
    }

    private void Update()
    {
        if (_cooldownLeft > 0)
        {
            _cooldownLeft -= Time.deltaTime;
        }
        _cooldownMask.fillAmount = _cooldownLeft > 0 ? _cooldownLeft / _cooldownTime : 0;
        _button.interactable = _cooldownLeft <= 0;
    }

    public void UseSkill()
    {
        if (_cooldownLeft > 0 || !Service<GamePlayState>.Instance.IsStarting || !PlayerController.Instance.gameObject.activeInHierarchy)
        {
            return;
        }

        var gameData = MonoService<GameData>.Instance;
        var card = gameData.GetInformationCard();
        var cardEffect = Singleton<CardEffectController>.Instance;
        if (_isCardSkill)
        {
            if (card == null)
            {
                return;
            }
            if (card.Name == CardType.Shield)
            {
                cardEffect.ActiveShield();
                StartCooldown(gameData.GetNumeralCard(CardType.Shield, 1));
            }
            else if (card.Name == CardType.POW && cardEffect.IsPowStill())
            {
                cardEffect.UsePow();
            }
            return;
        }

        // Both the bomb and the missiles spend item 3; without one nothing happens.
        if (!gameData.PlayerInfo.CanUseItem(3))
        {
            return;
        }
        if (card != null && card.Name == CardType.Missiles)
        {
            cardEffect.LaunchMissile();
            StartCooldown(_cooldown);
        }
        else
        {
            PlayerController.Instance.ThrowBomb();
            // e.g. a 10 s cooldown with a 3 s CooldownBomb card gives 7 s.
            StartCooldown(_cooldown - gameData.GetNumeralCard(CardType.CooldownBomb, 0));
        }
    }

    private void StartCooldown(float time)
    {
        _cooldownTime = Mathf.Max(time, 0.01f);
        _cooldownLeft = time;
    }
}
