using System;
using Sydelio;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Start-page warning shown when the player's combat power is below the level's. Upgrade runs
/// OnUpgradeClick (the start page opens the ship page); close only hides the warning.
/// </summary>
public class CombatPowerAnnoune : MonoBehaviour
{
    [SerializeField] private Text _txtPlayerCp;
    [SerializeField] private Text _txtEnemyCp;
    [SerializeField] private ButtonAnimation _btnUpgrade;
    [SerializeField] private ButtonAnimation _btnClose;

    public Action OnUpgradeClick;

    private void Awake()
    {
        _btnUpgrade.onClick.AddListener(UpgradeClick);
        _btnClose.onClick.AddListener(CloseClick);
    }

    public void SetData()
    {
        var level = LevelService.Instance.GetById(GamePlayState.Instance.CurrentLevelSelect);
        _txtPlayerCp.text = string.Format("COMBAT POWER : {0:0}", GameData.Instance.GetPlayerCp());
        _txtEnemyCp.text = string.Format("ENEMIES POWER: {0:0}", level.CombatPower);
    }

    /// <summary>
    /// The warning stays active here: the start page's back then only returns to its item panel,
    /// and the ship page opens on top of the start page.
    /// </summary>
    private void UpgradeClick()
    {
        if (UIManager.IsLockClick) return;
        OnUpgradeClick();
    }

    private void CloseClick()
    {
        if (UIManager.IsLockClick) return;
        SoundController.Instance.RunClickSound();
        gameObject.SetActive(false);
    }
}
