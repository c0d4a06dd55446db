/*
 * Fills one mission row and returns whether its reward can be claimed now, which the list
 * controller uses for its notice flag. Claimed missions that are complete turn into a "DONE" label
 * moved to the end, while unclaimed ones get their button image, text and listener restored on
 * every call, since rows are reused.
 */
using System;
using Belmevia;
using Sydelio;
using Sydelio.Common;
using UnityEngine;
using UnityEngine.UI;

public class MissionUI : MonoBehaviour
{
    [SerializeField] private Image _iconReward;
    [SerializeField] private Image _progressBar;
    [SerializeField] private Text _txtAchieveContent;
    [SerializeField] private Text _txtProgressNumber;
    [SerializeField] private Text _txtNumberReward;
    [SerializeField] private ButtonAnimation _btaClaim;
    [SerializeField] private _2dxFX_ColorChange _colorButton;


    private Material _defaultSprite;
    private bool hasNotice;

    private void Awake()
    {
        _defaultSprite = new Material(Shader.Find("Sprites/Default"));
    }

    public bool SetupData(MissionInfo mission, CurrentMission current, Action actionClaim)
    {
        var progress = current.Current;
        var number = mission.NumberNeeded;
        var rewardNumber = mission.RewardGold != 0 ? mission.RewardGold : mission.RewardGem != 0 ? mission.RewardGem : mission.RewardFuel != 0 ? mission.RewardFuel : 0;
        _txtAchieveContent.text = String.Format("{0} {1} times", mission.Name, number);
        _iconReward.sprite = mission.RewardGold != 0 ? MonoService<GameData>.Instance.ImageData.GoldIcon : (mission.RewardGem != 0 ? MonoService<GameData>.Instance.ImageData.GemIcon : mission.RewardFuel != 0 ? MonoService<GameData>.Instance.ImageData.FuelIcon : null);
        _iconReward.GetComponent<RectTransform>().ResizeIconReward(40);
        // A zero goal gives an empty bar; 5 of 20 gives 0.25.
        _progressBar.fillAmount = number != 0 ? (float)progress / number : 0;
        _txtProgressNumber.text = String.Format("{0} / {1}", progress, number);
        _txtNumberReward.text = rewardNumber.ToString();
        _colorButton.enabled = progress < number;

        if (current.WasGet)
        {
            // A claimed mission still short of its goal keeps its previous look.
            if(progress >= number)
            {
                // Moves the button's parent to the end of its siblings, so finished entries come
                // last.
                _btaClaim.transform.parent.SetAsLastSibling();
                _btaClaim.GetComponent<Image>().enabled = false;
                // The true argument lets the search reach an inactive label too.
                var text = _btaClaim.GetComponentInChildren<Text>(true);
                text.text = "DONE";
                text.color = Color.green;
            }

            hasNotice = false;
            return hasNotice;
        }
        else
        {
            _btaClaim.GetComponent<Image>().enabled = true;
            var text = _btaClaim.GetComponentInChildren<Text>(true);
            text.text = "CLAIM";
            // Restores what an earlier "DONE" setup on this reused row may have changed; each
            // channel is 50/255, about 0.2.
            text.color = new Color(50f / 255, 50f / 255, 50f / 255);

            _btaClaim.onClick.RemoveAllListeners();
            _btaClaim.onClick.AddListener(actionClaim.Invoke);

            hasNotice = false;
            if (progress >= number)
            {
                hasNotice = true;
                _btaClaim.GetComponent<Image>().material = _defaultSprite;
            }

            return hasNotice;
        }
    }
}
