using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows each tutorial once: a tutorial is a hint object that stays up until FinishTutorial, and
/// is remembered in PlayerPrefs by its name. Only one runs at a time.
/// </summary>
public class TutorialController : MonoBehaviour
{
    public static TutorialController Instance;

    public bool IsInTutorial;

    private List<GameObject> _tutorials;
    private GameObject _current;

    private void Awake()
    {
        Instance = this;
    }

    public void CheckTutorial(List<GameObject> tutorials)
    {
        if (IsInTutorial) return;
        _tutorials = tutorials;
        _current = tutorials.Find(t => PlayerPrefs.GetInt("Tutorial" + t.name) == 0);
        if (_current)
        {
            IsInTutorial = true;
            _current.SetActive(true);
        }
    }

    public void FinishTutorial()
    {
        if (!IsInTutorial) return;
        PlayerPrefs.SetInt("Tutorial" + _current.name, 1);
        _current.SetActive(false);
        IsInTutorial = false;
        CheckTutorial(_tutorials);
    }
}
