using System;
using UnityEngine;
using Sydelio.Common;

public class LocalCountDownForCurrency : MonoBehaviour
{
    /// <summary>
    /// NumberItem[i] is the reward for the i-th video seen today, and its length caps how many can
    /// be watched.
    /// </summary>
    public int[] NumberItem; // here's the setting 

    [SerializeField] private int _numberSeen;

    //Counter for get item,one watchCount.    

    #region Internal Handle

    [SerializeField] private LocalCountDown _counter;
    [SerializeField] private LocalCountDown _counterSub;
    private Action<bool, int> _whenSubFinish;
    private static string _currentDateMission = "CurrentDateMission";

    #endregion

    #region API

    public bool IsFinish
    {
        get { return _counter.Done; }
    }

    /// <summary>
    /// A video is allowed only when the cooldown counter has finished and fewer than
    /// NumberItem.Length videos have been seen.
    /// </summary>
    public bool CanWatch
    {
        get { return _counterSub.Done && _numberSeen < NumberItem.Length; }
    }

    public int GetCurrent
    {
        // An out-of-range count yields 0 instead of throwing.
        get { return _numberSeen < NumberItem.Length && _numberSeen >= 0 ? NumberItem[_numberSeen] : 0; }
    }

    #endregion

    #region Unity

    public void Reset()
    {
        _counter = GetComponent<LocalCountDown>();
        _counterSub = transform.GetChild(0).GetComponent<LocalCountDown>();
    }

    private void Start()
    {
        // The count is saved under the object name, so two counters with the same name share one
        // value.
        _numberSeen = PlayerPrefs.GetInt("Current" + name, 0);
        CheckResetWatch();
    }

    public void OnApplicationPause(bool isPause)
    {
        if (isPause)
            PlayerPrefs.SetInt("Current" + name, _numberSeen);
        else
            _numberSeen = PlayerPrefs.GetInt("Current" + name, 0);
    }

    private void OnDestroy()
    {
        PlayerPrefs.SetInt("Current" + name, _numberSeen);
        Ads.UnRegisterOnRewardVideoChanged(OnVideoChange);
    }

    #endregion

    /// <summary>
    /// Main function, must call when new Inteface trigger enabled event.
    /// </summary>
    public void WatchVideo()
    {
        if (CanWatch)
        {
            _counterSub.StartCountDown(true);
        }
    }

    private void CheckResetWatch()
    {
        string lastMissionDate = (PlayerPrefs.GetString(_currentDateMission));
        string newDate = DateTime.Now.ToShortDateString();
        if (lastMissionDate != newDate)
        {
            // Set to 1 because Cancel decrements first, leaving the count at 0, saved, with the
            // cooldown stopped.
            _numberSeen = 1;
            Cancel();
        }
    }

    /// <summary>
    /// Need to set, pass a delegate as Action type.
    /// </summary>
    /// <param name="whenSubFinish"> Active Button when counture Sub finish </param>
    /// <param name="setNewValue"> Set new value for resource displayer </param>
    /// <param name="onTick"> setNewDisplayText for countdown </param>
    public void SetAction(Action<bool, int> whenSubFinish, Action<int> setNewValue, Action<string> onTick = null)
    {
        _counter.OnStateChanged += () =>
        {
            if (_counter.Done)
            {
                // When the main countdown ends, the count restarts at 0 and the first reward is
                // shown.
                setNewValue(NumberItem[0]);
                _numberSeen = 0;
            }
        };
        if (_counter.Done)
        {
            // Runs the handler at once when the countdown had already finished before it was
            // attached.
            _counter.OnStateChanged();
        }

        _counterSub.OnStateChanged += () => { whenSubFinish(_counterSub.Done, GetCurrent); };
        _counterSub.OnTick += () =>
        {
            if (onTick != null)
                onTick("Next video in: " + _counterSub.GetTime());
        };
        _whenSubFinish = whenSubFinish;
        Ads.RegisterOnRewardVideoChanged(OnVideoChange);
    }

    public void LoadData()
    {
        _counterSub.LoadData();
        _counter.LoadData();
    }

    public void StartCount()
    {
        // A countdown that is already running is not restarted.
        _numberSeen++;
        if (_counter.Done)
            _counter.StartCountDown(true);
        if (_counterSub.Done)
            _counterSub.StartCountDown(true);
    }

    /// <summary>
    /// Call if player leave a not reward alert
    /// </summary>
    public void Cancel()
    {
        _numberSeen--;
        PlayerPrefs.SetInt("Current" + name, _numberSeen);
        _counterSub.StopImmediately();
        // The main countdown stops only when the decrement leaves exactly 1.
        if (_numberSeen == 1) //Important to not reset
            _counter.StopImmediately();
    }

    /// <summary>
    /// If available, show item displayer 
    /// </summary>
    /// <param name="changed"></param>
    private void OnVideoChange(AdsEvent.OnRewardVideoChanged changed)
    {
        // The watch button is enabled only if an ad is available and the cooldown has finished.
        _whenSubFinish(changed.available && _counterSub.Done, GetCurrent);
    }
}
