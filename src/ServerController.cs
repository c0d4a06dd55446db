/*
 * Backs up and restores player and aircraft data on an online backend under one key, showing the
 * loading page during each operation. Both handlers connect and log in by device UID before
 * acting. Save packs PlayerInfo and aircraft data into a PlayerServerInfo, and load unpacks the
 * stored object into both and then refreshes the shop page.
 */
using UnityEngine;
using Sydelio;
using Sydelio.Common;

public class ServerController : MonoBehaviour
{
    public static ServerController Instance;

    private SydelioBackend _server;
    private string _googleID;



    private void Awake()
    {
        // The first instance to wake keeps the static reference.
        if (!Instance)
            Instance = this;
    }

    public async void ButtonSave()
    {
        LoadingPage.Instance.OnLoading();
        _server = SydelioBackend.getInstance();
        _server.Connect();
        await _server.LoginWithDeviceUID();

        PlayerServerInfo info = new PlayerServerInfo();
        GameData.Instance.PlayerInfo.BackupOnline(ref info);
        GameData.Instance.CurrentAircraftData.BackupDataOnline(ref info);

        // Stored readable by anyone and writable only by the owner.
        await _server.SetPrefObject<PlayerServerInfo>("SpaceShooterPlayerData", info, ReadPermission.PublicRead, WritePermession.OwnerWrite);

        LoadingPage.Instance.OnHideLoadingCompleted();
    }

    public async void ButtonLoad()
    {
        LoadingPage.Instance.OnLoading();
        _server = SydelioBackend.getInstance();
        _server.Connect();
        await _server.LoginWithDeviceUID();

        PlayerServerInfo info = await _server.GetPrefObject<PlayerServerInfo>("SpaceShooterPlayerData");
        Debug.Log(info.ToString());
        GameData.Instance.PlayerInfo.RestoreOnline(info);
        GameData.Instance.CurrentAircraftData.RestoreOnline(info.Ships, info.Drones);
        // The shop page is refreshed only after both restores, so it reads the restored data.
        UIManager.Instance.ShopPage.RepairAfterLoad();
        LoadingPage.Instance.OnHideLoadingCompleted();
    }
}
