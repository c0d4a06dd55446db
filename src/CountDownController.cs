/*
 * Holds the scene's countdown timers and loads their saved state. Start first asks GameData to
 * load, then links the fuel countdown's completion to the player's fuel recovery. LoadData must be
 * called separately to run LoadData on each timer.
 */
using Sydelio.Common;
using UnityEngine;

public class CountDownController : MonoService<CountDownController>
{
    public LocalCountDown CountDownFree;
    public LocalCountDown CountDownVideo;
    public LocalCountDown CountDownFuel;
    public LocalCountDown CountDownBuyShip;
    public LocalCountDown CountDownBox;
    public LocalCountDown CountDownPacks;
    public LocalCountDown CountDownHalloween;

    public LocalCountDownForCurrency CountDownFreeGold;
    public LocalCountDownForCurrency CountDownFreeGem;
    public LocalCountDownForCurrency CountDownFreeFuel;


    private void Start()
    {
        // This is Unity's object truth test: with no live GameData instance, neither the load nor
        // the fuel subscription happens.
        if (MonoService<GameData>.Instance)
        {
            MonoService<GameData>.Instance.CurrentLoad();
            // This is subscribed once per Start. As in LoadData, an unassigned CountDownFuel is
            // skipped.
            if (CountDownFuel)
                CountDownFuel.OnComplete += MonoService<GameData>.Instance.PlayerInfo.FuelRecovery;
        }
    }

    public void LoadData()
    {
        // Each timer is tested before LoadData, so inspector slots left empty are skipped and the
        // rest still load.
        if (CountDownVideo)
        {
            CountDownVideo.LoadData();
        }

        if (CountDownFree)
        {
            CountDownFree.LoadData();
        }

        if (CountDownFuel)
        {
            CountDownFuel.LoadData();
        }


        if (CountDownBuyShip)
        {
            CountDownBuyShip.LoadData();
        }

        if (CountDownFreeGold)
        {
            CountDownFreeGold.LoadData();
        }

        if (CountDownFreeGem)
        {
            CountDownFreeGem.LoadData();
        }

        if (CountDownFreeFuel)
        {
            CountDownFreeFuel.LoadData();
        }


        if (CountDownBox)
        {
            CountDownBox.LoadData();
        }

        if (CountDownPacks)
        {
            CountDownPacks.LoadData();
        }

        if (CountDownHalloween)
        {
            CountDownHalloween.LoadData();
        }
    }

    /// <summary>
    /// Empty override; this service does no setup at awake.
    /// </summary>
    public override void OnAwake()
    {
    }
}
