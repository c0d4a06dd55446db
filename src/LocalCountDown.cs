using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// A countdown of MaxTime seconds that survives restarts: its end time is kept in PlayerPrefs
/// under its path in the scene. While running it counts down on the frame clock (unscaled), calls
/// OnTick each time the shown second changes, and at zero calls OnStateChanged, then OnComplete.
/// LoadData reads the saved end time back: a countdown still running goes on, one that ended
/// meanwhile is Done, and NumberTimeCount tells how many whole MaxTime periods have ended since it
/// started, so a repeating countdown (fuel) can count the refills it missed.
/// </summary>
public class LocalCountDown : MonoBehaviour
{
    public int MaxTime;
    public Action OnTick;
    public Action OnStateChanged;
    public Action OnComplete;

    private bool _isRunning;
    private float _timeLeft;
    private int _numberTimeCount;

    public bool Done
    {
        get { return !_isRunning; }
    }

    public int NumberTimeCount
    {
        get { return _numberTimeCount; }
    }

    private string Key
    {
        get
        {
            string path = name;
            for (Transform parent = transform.parent; parent != null; parent = parent.parent)
            {
                path = parent.name + "/" + path;
            }
            return "LocalCountDown_" + path;
        }
    }

    public void LoadData()
    {
        _numberTimeCount = 0;
        string saved = PlayerPrefs.GetString(Key);
        if (string.IsNullOrEmpty(saved))
        {
            _isRunning = false;
            return;
        }

        DateTime endTime = DateTime.Parse(saved, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
        double secondsLeft = (endTime - DateTime.Now).TotalSeconds;
        if (secondsLeft > 0)
        {
            _timeLeft = (float)secondsLeft;
            _isRunning = true;
        }
        else
        {
            // The period that ended at endTime, plus every whole period after it.
            _numberTimeCount = 1 + (int)(-secondsLeft / MaxTime);
            _isRunning = false;
        }
    }

    /// <summary>
    /// isReset starts a whole MaxTime. Otherwise a saved countdown goes on where it is: one that
    /// ended while the game was closed goes on with the period now running.
    /// </summary>
    public void StartCountDown(bool isReset = true)
    {
        string saved = PlayerPrefs.GetString(Key);
        DateTime endTime = DateTime.Now.AddSeconds(MaxTime);
        if (!isReset && !string.IsNullOrEmpty(saved))
        {
            endTime = DateTime.Parse(saved, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
            double secondsPast = (DateTime.Now - endTime).TotalSeconds;
            if (secondsPast >= 0)
            {
                endTime = endTime.AddSeconds(MaxTime * (1 + (int)(secondsPast / MaxTime)));
            }
        }

        PlayerPrefs.SetString(Key, endTime.ToString("o", CultureInfo.InvariantCulture));
        _numberTimeCount = 0;
        _timeLeft = (float)(endTime - DateTime.Now).TotalSeconds;
        _isRunning = true;
        if (OnStateChanged != null) OnStateChanged();
        if (OnTick != null) OnTick();
    }

    /// <summary>
    /// Stops without completing: OnComplete is not called.
    /// </summary>
    public void StopImmediately()
    {
        PlayerPrefs.SetString(Key, string.Empty);
        _timeLeft = 0;
        _isRunning = false;
        if (OnStateChanged != null) OnStateChanged();
    }

    private void Update()
    {
        if (!_isRunning) return;

        int shownBefore = Mathf.CeilToInt(_timeLeft);
        _timeLeft -= Time.unscaledDeltaTime;
        if (_timeLeft <= 0)
        {
            _timeLeft = 0;
            _isRunning = false;
            PlayerPrefs.SetString(Key, string.Empty);
            if (OnStateChanged != null) OnStateChanged();
            if (OnComplete != null) OnComplete();
        }
        else if (Mathf.CeilToInt(_timeLeft) != shownBefore && OnTick != null)
        {
            OnTick();
        }
    }

    /// <summary>
    /// Time left as "mm:ss", or "h:mm:ss" from an hour up.
    /// </summary>
    public string GetTime()
    {
        TimeSpan left = TimeSpan.FromSeconds(Mathf.CeilToInt(Mathf.Max(_timeLeft, 0)));
        if (left.TotalHours >= 1)
        {
            return string.Format("{0}:{1:00}:{2:00}", (int)left.TotalHours, left.Minutes, left.Seconds);
        }
        return string.Format("{0:00}:{1:00}", left.Minutes, left.Seconds);
    }

    /// <summary>
    /// Time left as "hh:mm:ss".
    /// </summary>
    public string GetTimeFull()
    {
        TimeSpan left = TimeSpan.FromSeconds(Mathf.CeilToInt(Mathf.Max(_timeLeft, 0)));
        return string.Format("{0:00}:{1:00}:{2:00}", (int)left.TotalHours, left.Minutes, left.Seconds);
    }
}
