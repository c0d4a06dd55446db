/*
 * Shows progress toward a special ship reward, which can be claimed in two ways: reaching level
 * _levelGet or owning every drone listed in _droneUnlock. On enable it fills the progress bar and
 * text, assigns the first USA special package to the item view, and refreshes the buttons.
 * SetUIButton runs again after each unlock. Claiming the reward moves the ship from not owned to
 * level 0, announces it and saves player info.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class USAQuestProgress : MonoBehaviour
{
    [Header("SHOWER")]
    [SerializeField] private Image _currentProgress;
    [SerializeField] private Image _buttonQuestProgeress;
    [SerializeField] private Image _buttonBuyItem;
    [SerializeField] private Text _txtProgress;
    [SerializeField] private Image[] _iconDrone;
    [SerializeField] private _2dxFX_ColorChange _colorButton;
    [SerializeField] private SpecialItemUSAItem _item;

    [Header("MODIFIED")]
    [SerializeField] private Sprite _lock;
    [SerializeField] private Sprite _unLock;
    [SerializeField] private Color _darkColor;

    [Header("CONDITION")]
    [SerializeField] private int _levelGet;
    [SerializeField] private int[] _droneUnlock;
    [Header("REWARD")]
    [SerializeField] private int _shipGet;
    
    private void OnEnable() {
        // The level is cast to float before dividing so partial progress shows, for example level
        // 5 of 10 gives 0.5 instead of 0.
        _currentProgress.fillAmount = (float)GameData.Instance.PlayerInfo.CurrentLevel / _levelGet;
        _txtProgress.text = GameData.Instance.PlayerInfo.CurrentLevel + "/" + _levelGet;
        _item.Package = GameData.Instance.SpecialData.SpeciallUSA[0];

        SetUIButton();
    }

    public void SetUIButton() {
        // Each button shows the lock sprite when the ship is already owned or its own condition is
        // unmet.
        _buttonQuestProgeress.sprite = IsShipUnlock() || !CheckLevel() ? _lock : _unLock;
        _buttonBuyItem.sprite        = IsShipUnlock() || !CheckDrone() ? _lock : _unLock;
        _buttonQuestProgeress.SetNativeSize();
        _buttonBuyItem.SetNativeSize();
        // Saturation is 0 once the ship is owned and -1 otherwise.
        _colorButton._Saturation     = IsShipUnlock() ? 0 : -1;

        List<ShipDataInfor> drones = GameData.Instance.CurrentAircraftData.Drones;
        for (int i = 0; i < _iconDrone.Length && i < _droneUnlock.Length; i++)
        {
            // A drone counts as owned at level 0 or above. Owned drones are tinted with
            // _darkColor, and the first child of their icon is shown.
            bool isUnlock = drones[_droneUnlock[i]].Level > -1;
            _iconDrone[i].color = isUnlock ? _darkColor : Color.white;
            _iconDrone[i].transform.GetChild(0).gameObject.SetActive(isUnlock);
        }
    }

    public void ButtonGetItemByPassLevel() {
        if (CheckLevel() && !IsShipUnlock())
        {
            Debug.Log("Can get :D");
            UnlockNewItem();
        } else {
            Debug.Log("Cant get item");
        }
    }

    public void ButtonGetItemByBuyItem() {
        if (CheckDrone() && !IsShipUnlock()) {
            UnlockNewItem();
        }
    }

    private bool CheckLevel() {
        return GameData.Instance.PlayerInfo.CurrentLevel >= _levelGet;
    }

    private bool IsShipUnlock() {
        return GameData.Instance.CurrentAircraftData.Ships[_shipGet].Level >= 0;
    }
    
    private bool CheckDrone() {
        bool isAllUnlock = true;
        List<ShipDataInfor> drones = GameData.Instance.CurrentAircraftData.Drones;
        for (int i = 0; i < _droneUnlock.Length; i++)
        {
            if (drones[_droneUnlock[i]].Level <= -1)
            {
                isAllUnlock = false;
                break;
            }
        }
        return isAllUnlock;
    }

    private void UnlockNewItem() {
        List<ShipDataInfor> ships = GameData.Instance.CurrentAircraftData.Ships;
        // Only a ship still at -1 is set to 0, so a ship that is already owned keeps its level.
        if (ships[_shipGet].Level == -1)
            ships[_shipGet].Level = 0;
        UIManager.Instance.Announce.StartAnnounce(string.Empty, "Congratulation, you can play special ship now",
         GameData.Instance.ShipsUpgradeData.Ships[_shipGet].Icon, 0, true);
        SetUIButton();
        // Saves after the buttons are updated, so the new ship level persists.
        GameData.Instance.SavePlayerInfo();
    }
}
