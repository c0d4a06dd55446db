/*
 * Drives one treasure box cell, where _id is both the index into the inventory's treasure list and
 * the TreasureType value. Clicking the cell pushes that type to TreasurePage, which refreshes the
 * open button, reward strip, selection frame, box icon and price. Cell 0 also hooks the shared
 * free-box countdown to show its time, show "Free", and grant a Bad box when it finishes.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Sydelio.Common;
using Spine.Unity;

public class TreasureCell : MonoBehaviour
{
    #region Param

    [SerializeField] private int _id;

    [SerializeField] private bool _isSelect;
    [SerializeField] private ButtonAnimation _btnTreasure;
    [SerializeField] private Text _txtTime;
    [SerializeField] private Text _txtNum;
    [SerializeField] private _2dxFX_GrayScale _grayScale;
    public SkeletonDataAsset SData;

    #endregion



    #region Init
    private void Reset()
    {
        _btnTreasure = transform.Find("btnTreasure").GetComponent<ButtonAnimation>();
        _txtTime = transform.Find("txtTime").GetComponent<Text>();
        _txtNum = transform.Find("txtNumber").GetComponent<Text>();
        _grayScale = transform.Find("Icon").GetComponent<_2dxFX_GrayScale>();
    }

    private void Start()
    {
        _btnTreasure.onClick.AddListener(Selected);
        CheckFreeBox();
    }

    /// <summary>
    /// Refreshes the count each time the cell is shown, since boxes can be added or spent while it
    /// is hidden.
    /// </summary>
    private void OnEnable()
    {
        ShowNumber(MonoService<GameData>.Instance.Inventory.Treasures[_id].num);
    }
    
    /// <summary>
    /// Check free box and init text time if it exist
    /// </summary>
    private void CheckFreeBox()
    {
        var countDownBox = UIManager.Instance.TreasurePage.CountDownBox;
        //Check _id = 0 => First cell is a Bronze Box
        if (_id == 0)
        {
            // Subscribed once in Start. TreasurePage.GetFreeBox sets OnTick to null, which drops
            // this handler as well.
            countDownBox.OnTick += () => { 
                _txtTime.text = countDownBox.GetTime();
            };
            if (MonoService<GameData>.Instance.Inventory.firstTimeOpenBox == 0 ||
                UIManager.Instance.TreasurePage.IsOpenedFree == 0)
            {
                _txtTime.text = "Free";
            }
            countDownBox.OnComplete += () =>
            {
                UIManager.Instance.TreasurePage.AddBox(TreasureType.Bad);
                UIManager.Instance.TreasurePage.GetFreeBox(_txtTime);
            };
            // Covers a countdown that is already done when the cell starts: if the free box was
            // used, one Bad box is granted at once and the free offer comes back.
            if (countDownBox.Done &&
                UIManager.Instance.TreasurePage.IsOpenedFree == 1 &&
                MonoService<GameData>.Instance.Inventory.firstTimeOpenBox == 1)
            {
                UIManager.Instance.TreasurePage.AddBox(TreasureType.Bad);
                UIManager.Instance.TreasurePage.GetFreeBox(_txtTime);
            }
        }
    }

    private void Selected()
    {
        // selectedType is set first because Open and BuyMore on the page act on it.
        UIManager.Instance.TreasurePage.selectedType = (TreasureType)_id;
        UIManager.Instance.TreasurePage.CheckOpen((TreasureType)_id);

        //Get rewards
        UIManager.Instance.TreasurePage.showRewards.GetReward(_id);

        //Locking mechanism
        UIManager.Instance.TreasurePage.SetSelectedFrame(transform);

        //change treasure icon
        UIManager.Instance.TreasurePage.ChangeIcon(_id);
        UIManager.Instance.TreasurePage.GetPrice((TreasureType) _id);

        _isSelect = true;
    }

    /// <summary>
    /// Tweens the count text over half a second with numeral scrambling, and grays the icon fully
    /// when there are zero boxes.
    /// </summary>
    public void ShowNumber(int num)
    {
        _txtNum.DOText(num.ToString(), .5f, false, ScrambleMode.Numerals);
        _grayScale._EffectAmount = num > 0 ? 0 : 1;
    }

    public Text txtTime
    {
        get { return _txtTime; }
        set { _txtTime = value; }
    }

    #endregion
}
