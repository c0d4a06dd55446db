/*
 * Fills one achievement row from a group, the player's progress in it and the tier now in play,
 * and wires the row's claim button to a callback supplied by the caller. The same row is set up
 * again on every refresh, so each call overwrites text, fill and listeners instead of adding to
 * them. Once a group has no tier left, the row is shown as finished and moved to the end of its
 * parent.
 */
using System;
using Belmevia;
using Sydelio;
using Sydelio.Common;
using UnityEngine;
using UnityEngine.UI;

public class AchievementUI : MonoBehaviour
{
    [SerializeField] private Image _iconReward;
    [SerializeField] private Image _progressBar;
    [SerializeField] private Text _txtContentAchieve;
    [SerializeField] private Text _progressNumber;
    [SerializeField] private Text _numberReward;
    [SerializeField] private ButtonAnimation _btnClaim;
    [SerializeField] private _2dxFX_ColorChange _colorButton;
    [SerializeField] private Text _txtClaim;
    
    private Material _defaultSprite;

    [SerializeField] private AchievementInfo _achieve;

    private void Awake()
    {
        // Built once per row and assigned to the claim button when the goal is met.
        _defaultSprite = new Material(Shader.Find("Sprites/Default"));
    }

    public void SetupData(AchievementInfo achieve, AchiveGameData data, Achieve achieveInfo, Action actionClaim)
    {
        _achieve = achieve;

        // With no group the row keeps whatever it showed before.
        if (_achieve == null)
        {
            return;
        }

        var progress = data.CurrentNumber;
        var number = achieveInfo.NumberNeeded;
        // Only the first non-zero reward in the order gold, gem, fuel is shown, as its icon below
        // and the claim's flying icons are, and 0 is shown when all are zero.
        var rewardNumber = achieveInfo.RewardGold != 0 ? achieveInfo.RewardGold : achieveInfo.RewardGem != 0 ? achieveInfo.RewardGem : achieveInfo.RewardFuel != 0 ? achieveInfo.RewardFuel : 0;
        _txtContentAchieve.text = String.Format("{0} {1} times", data.Name, number);
        _iconReward.sprite = achieveInfo.RewardGold != 0 ? MonoService<GameData>.Instance.ImageData.GoldIcon : (achieveInfo.RewardGem != 0 ? MonoService<GameData>.Instance.ImageData.GemIcon : achieveInfo.RewardFuel != 0 ? MonoService<GameData>.Instance.ImageData.FuelIcon : null);
        _iconReward.GetComponent<RectTransform>().ResizeIconReward(40);
        // Guarded so a zero goal gives an empty bar; 3 of 10 gives 0.3.
        _progressBar.fillAmount = number != 0 ? (float) progress/number : 0;
        _progressNumber.text = String.Format("{0} / {1}", progress, number);
        _numberReward.text = rewardNumber.ToString();
        _colorButton.enabled = progress < number;
        if (progress >= number)
        {
            _btnClaim.GetComponent<Image>().material = _defaultSprite;
        }

        // Level is the index of the current tier, so Level at or past the tier count means no tier
        // remains.
        if (data.Level < _achieve.Infos.Count)
        {
            _btnClaim.gameObject.SetActive(true);
            // Cleared first so repeated setups leave exactly one claim handler.
            _btnClaim.onClick.RemoveAllListeners();
            _btnClaim.onClick.AddListener(actionClaim.Invoke);
        }
        else
        {
            _btnClaim.GetComponent<Image>().color = Color.clear;
            _txtClaim.text = "DONE";
            _txtClaim.color = Color.green;
            transform.SetAsLastSibling();
        }
    }
}
