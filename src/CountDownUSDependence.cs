/*
 * Shows a countdown to a fixed start date in a text field: the seconds remaining are fed into a
 * LocalCountDown, whose tick event writes its formatted time and whose completion clears the text.
 */
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class CountDownUSDependence : MonoBehaviour
{
    public Text TxtShow;
    public LocalCountDown Local;

    // Use this for initialization
    void Awake()
    {
        Local.OnTick += () =>
        {
            TxtShow.text = Local.GetTime();
        };

        Local.OnComplete += () =>
        {
            TxtShow.text = string.Empty;
        };
    }

    void Start()
    {
        Local.StopAllCoroutines();
        Local.MaxTime = GetTime();
        Local.StartCountDown(true);
    }

    void OnApplicationPause(bool isPause)
    {
        // On resume the remaining seconds are recomputed, since wall-clock time kept passing while
        // the app was paused.
        if (!isPause)
        {
            Local.StopAllCoroutines();
            Local.MaxTime = GetTime();
            Local.StartCountDown(true);
        }
    }

    [ContextMenu("test time")]
    public int GetTime()
    {
        var current = DateTime.Now;
        const string dateTimeFormat = "d/M/yyyy";
        var startDate = DateTime.ParseExact("5/7/2018", dateTimeFormat, CultureInfo.InvariantCulture);

        var deltaTime = startDate - current;
        // Whole seconds, truncated toward zero by the cast; the value turns negative once the
        // start date has passed.
        return (int)deltaTime.TotalSeconds;
    }
}
