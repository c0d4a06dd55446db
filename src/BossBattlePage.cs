/*
 * Drives the boss battle selection page. Each time it is shown, it sets the play mode to Boss,
 * registers the play button, resets play time and loads the three difficulty lists. Each list goes
 * through its own BossBattleDataViewLoader with GameData's BossInfoData and the matching mode's
 * list from BossBattleData. The play button opens the start page and prepares PlayGameAction,
 * whose handler hands the edit data to BossBattleLoader. LoadGame spends fuel and then loads the
 * gameplay scene.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using Sydelio.Common;
using Sydelio;
using UnityEngine;
using UnityEngine.Events;
using Random = UnityEngine.Random;

public class BossBattlePage : PageBase
{
    [Space(20)]
    [Header("Customize")]
    [Header("Data")]
    [Space(20)] 
    public BossBattleData BossBattleData;
    public BossBattleEditData BossBattleEditBbData;

    [Header("Content")]
    [Space(20)] 
    [SerializeField] private BossBattleDataViewLoader _contentEasyLoader;
    [SerializeField] private BossBattleDataViewLoader _contentMediumLoader;
    [SerializeField] private BossBattleDataViewLoader _contentHardLoader;
    
    [Header("Other")]
    [Space(20)]
    [SerializeField] private ButtonAnimation _playGameButton;

    private bool _isLoaded;
    /// <summary>
    /// Replaced with a new event on each play click, so any listeners added before that click are
    /// dropped.
    /// </summary>
    public UnityEvent PlayGameAction;
    
    private void Init()
    {
        BossBattleLoader.SetBossBattleData(BossBattleData);
        // Init runs on every open, so the listener is taken off first to keep one per click.
        _playGameButton.onClick.RemoveListener(ShowStartGamePage);
        _playGameButton.onClick.AddListener(ShowStartGamePage);
    }

    public void Update()
    {
        
    }

    public override void ShowPageWhenOpenUIScene()
    {
        ShowPage();
    }

    public override void ShowPage()
    {
        Service<GamePlayState>.Instance.ModePlay = ModePlay.Boss;
        Init();
        base.ShowPage();
        BossBattlePlayInfo.PlayTime = 0;
        LoadObjectFromData(BossBattleData);
        // Reactivates every direct child of the page after the lists are built.
        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).gameObject.SetActive(true);
        }
    
        UIManager.Instance.Announce.ShowRewardBossBattlePopUp();
    }

    private void LoadObjectFromData(BossBattleData bossBattleData)
    {
        // Runs before the three loaders write their per-mode key maps into BossBattleLoader.
        BossBattleLoader.ResetAllLevelOfDifficult();
        
        List<BossBattleInfo> bossesInfoEasy = bossBattleData.BossesInfoEasyMode.BossesInfoEasyMode;
        List<BossBattleInfo> bossesInfoMedium = bossBattleData.BossesInfoMediumMode.BossesInfoMediumMode;
        List<BossBattleInfo> bossesInfoHard = bossBattleData.BossesInfoHardMode.BossesInfoHardMode;

        // All three loaders get the same BossInfoData and differ only in mode and boss list.
        _contentEasyLoader.LoadModeFromData(BossBattleLoader.BossBattleMode.Easy, MonoService<GameData>.Instance.BossInfoData , bossesInfoEasy);
        _contentMediumLoader.LoadModeFromData(BossBattleLoader.BossBattleMode.Medium, MonoService<GameData>.Instance.BossInfoData ,bossesInfoMedium);
        _contentHardLoader.LoadModeFromData(BossBattleLoader.BossBattleMode.Hard, MonoService<GameData>.Instance.BossInfoData, bossesInfoHard);
        
        _isLoaded = true;
    }
    
    private void ShowStartGamePage()
    {
        PlayGameAction = new UnityEvent();
        PlayGameAction.AddListener(PlayGame);
        UIManager.Instance.StartPage.ShowPage();
    }

    private void PlayGame()
    {
        BossBattleLoader.BossBattleEditData = BossBattleEditBbData;
    }

    /// <summary>
    /// Fuel is deducted before the scene load starts; the amount comes from the caller.
    /// </summary>
    public void LoadGame(int fuelUse)
    {
        var playerInfo = MonoService<GameData>.Instance.PlayerInfo;
        playerInfo.UseFuel(fuelUse);
        Service<LoadingController>.Instance.LoadGamingScene();
    }
}
