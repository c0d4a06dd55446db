/*
 * Rebuilds the mission rows from QuestController's current missions and their progress, read as
 * parallel lists by index, whenever the object starts, is enabled, gets CheckNotice or a reward is
 * claimed. It then reports to the mission page whether any mission awaits claiming.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sydelio;
using Sydelio.Common;
using UnityEngine;
using UnityEngine.UI;

public class MissionUIController : MonoBehaviour
{
    [SerializeField] private MissionUI UIPrefabs;
    [SerializeField] private List<MissionUI> AllMission;

    private bool _hasNotice;
    private int counter = 0;

    private void Start()
    {
        FillData();
    }

    private void OnEnable()
    {
        FillData();
    }


    public void CheckNotice()
    {
        FillData();
    }


    private void FillData()
    {
        if (!QuestController.Instance)
        {
            return;
        }

        _hasNotice = false;
        var curMissions = QuestController.Instance.CurrentMission;
        var missionProgress = QuestController.Instance.MissionProgress;


        for (int i = 0; i < curMissions.Count; i++)
        {
            if (i >= AllMission.Count)
            {
                AllMission.Add(Instantiate(UIPrefabs, transform));
            }

            var copyIndex = i;
            // Rows are checked until one is found ready: unclaimed, with progress at or past the
            // goal.
            if (!_hasNotice)
            {
                if (missionProgress[i].WasGet == false &&
                    missionProgress[i].Current >= curMissions[i].NumberNeeded)
                {
                    _hasNotice = true;
                }
            }

            // While no ready row is known, the row's own result becomes the flag; once it is set,
            // later rows' results are not used.
            if (!_hasNotice)
            {
                _hasNotice = AllMission[i].SetupData(curMissions[i], missionProgress[i], () =>
                {
                    // copyIndex keeps this row's index for the claim; the list is then redrawn so
                    // the claimed row shows its new state.
                    QuestController.Instance.GetRewardMission(copyIndex, AllMission[copyIndex].transform.position);
                    FillData();
                });
            }
            else
            {
                AllMission[i].SetupData(curMissions[i], missionProgress[i], () =>
                {
                    QuestController.Instance.GetRewardMission(copyIndex, AllMission[copyIndex].transform.position);
                    FillData();
                });
            }


        }

        UIManager.Instance.MissionPage.IsHaveMission = _hasNotice;
    }
}
