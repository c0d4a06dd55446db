/*
 * Shows the fuel refill timer only while fuel is below PlayerInfo.MaximumFuel. Start launches a
 * coroutine that polls every 0.05 seconds until CountDownController exists. It then hooks the fuel
 * countdown's tick to write the remaining time, and its state change to show or hide the label and
 * clear it.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using Sydelio.Common;

public class FuelCountDownShow : MonoBehaviour
{
    public Text TimeShow;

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
        LocalCountDown countDown = MonoService<CountDownController>.Instance.CountDownFuel;
        countDown.OnTick += () =>
        {
            // Writes an empty string once fuel reaches the maximum, so a tick at full fuel clears
            // the label.
            TimeShow.text = MonoService<GameData>.Instance.PlayerInfo.Fuel < PlayerInfo.MaximumFuel? countDown.GetTime() : string.Empty;
        };
        countDown.OnStateChanged += () =>
        {
            TimeShow.gameObject.SetActive(MonoService<GameData>.Instance.PlayerInfo.Fuel < PlayerInfo.MaximumFuel);
            TimeShow.text = string.Empty;
        };
        TimeShow.gameObject.SetActive(MonoService<GameData>.Instance.PlayerInfo.Fuel < PlayerInfo.MaximumFuel);
    }
}
