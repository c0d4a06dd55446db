/*
 * Switches a level selection marker between its boss and normal groups and restarts the normal
 * group's Start animation. When a callback is given, each setter runs it only while clicks are
 * unlocked, then clears IsLockClick. SelectDone also clears the lock and raises OnFocus.
 */
using System;
using UnityEngine;
using DG.Tweening;

public class LevelSelectMark : MonoBehaviour
{
    public Action OnFocus;
    public bool IsOnlyBoss;
    public GameObject BossGroup;
    public GameObject NormalGroup;

    string _start = "Start";
    string _selectDone = "SelectDone";

    /// <summary>
    /// A null callBack skips the lock check, so the group swap always happens. A non-null callBack
    /// while clicks are locked returns before any swap.
    /// </summary>
    public void SetSelectBossLevel(Action callBack)
    {
        if (callBack != null)
        {
            if (UIManager.IsLockClick) return;
            callBack();
            UIManager.IsLockClick = false;
        }
        if (BossGroup && !BossGroup.activeInHierarchy)
        {
            BossGroup.gameObject.SetActive(true);
        }
        if (NormalGroup && NormalGroup.activeInHierarchy)
        {
            NormalGroup.gameObject.SetActive(false);
        }
        if (NormalGroup)
        {
            // Restarts NormalGroup's animator from time 0 even in the boss case, where that group
            // was just deactivated.
            NormalGroup.GetComponent<Animator>().Play(_start, 0, 0);
        }

    }


    public void SetSelectNormalLevel(Action callBack)
    {
        if (callBack != null)
        {
            if (UIManager.IsLockClick) return;
            callBack();
            UIManager.IsLockClick = false;
        }
        if (NormalGroup && !NormalGroup.activeInHierarchy)
        {
            NormalGroup.gameObject.SetActive(true);
        }
        if (BossGroup && BossGroup.activeInHierarchy)
        {
            BossGroup.gameObject.SetActive(false);
        }
        if (NormalGroup)
        {
            NormalGroup.GetComponent<Animator>().Play(_start, 0, 0);
        }
    }

    void SelectDone()
    {
        UIManager.IsLockClick = false;
        OnFocus();
    }
}
