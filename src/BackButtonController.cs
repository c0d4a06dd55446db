using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The device back key. Pages register their BackButtonEvent each time they show; a back press
/// goes to the latest one whose page is still shown.
/// </summary>
public class BackButtonController : MonoBehaviour
{
    private static readonly List<BackButtonEvent> _events = new List<BackButtonEvent>();
    private static BackButtonController _instance;

    public static void AddBack(BackButtonEvent backEvent)
    {
        if (!backEvent) return;
        if (!_instance)
        {
            _instance = new GameObject("BackButtonController").AddComponent<BackButtonController>();
            DontDestroyOnLoad(_instance.gameObject);
        }
        _events.Remove(backEvent);
        _events.Add(backEvent);
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            OnBackPressed();
        }
    }

    public void OnBackPressed()
    {
        // Pages hidden or destroyed since they registered are dropped.
        _events.RemoveAll(e => !e || !e.gameObject.activeInHierarchy);
        if (_events.Count > 0)
        {
            _events[_events.Count - 1].OnBack();
        }
    }
}
