/*
 * Shows the fuel refill timer only while fuel is below PlayerInfo.MaximumFuel. Start launches a
 * coroutine that polls every 0.05 seconds until CountDownController exists. It then hooks the fuel
 * countdown's tick to write the remaining time, and its state change to show or hide the label and
 * clear it. Both handlers are removed when the label is destroyed, as the countdown outlives it.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using Sydelio.Common;

public class FuelCountDownShow : MonoBehaviour
{
    public Text TimeShow;
    LocalCountDown _countDown;
    Action _onTick;
    Action _onStateChanged;

    void Start()
    {
        StartCoroutine(LoadData());
    }

    IEnumerator LoadData()
    {
        while (!MonoService<CountDownController>.Instance)
        {
            yield return Yielders.Get(0.05f);
        }
        LocalCountDown countDown = _countDown = MonoService<CountDownController>.Instance.CountDownFuel;
        countDown.OnTick += _onTick = () =>
        {
            // Writes an empty string once fuel reaches the maximum, so a tick at full fuel clears
            // the label.
            TimeShow.text = MonoService<GameData>.Instance.PlayerInfo.Fuel < PlayerInfo.MaximumFuel? countDown.GetTime() : string.Empty;
        };
        countDown.OnStateChanged += _onStateChanged = () =>
        {
            TimeShow.gameObject.SetActive(MonoService<GameData>.Instance.PlayerInfo.Fuel < PlayerInfo.MaximumFuel);
            TimeShow.text = string.Empty;
        };
        TimeShow.gameObject.SetActive(MonoService<GameData>.Instance.PlayerInfo.Fuel < PlayerInfo.MaximumFuel);
    }

    void OnDestroy()
    {
        if (_countDown)
        {
            _countDown.OnTick -= _onTick;
            _countDown.OnStateChanged -= _onStateChanged;
        }
    }
}
