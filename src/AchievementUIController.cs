/*
 * Rebuilds the achievement list from QuestController on start, on every enable, on CheckNotice and
 * after each claim, creating rows from the prefab when there are more groups than rows. It also
 * works out whether any reward is ready and hands that flag to the achievement page.
 */
using System.Collections.Generic;
using System.Linq;
using Sydelio;
using Sydelio.Common;
using UnityEngine;

public class AchievementUIController : MonoBehaviour
{
    [SerializeField] private AchievementUI UIPrefabs;
    [SerializeField] private List<AchievementUI> AllAchieves;

    private bool _hasNotice;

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
        var allAchieveGroups = QuestController.Instance.AchievementData.Infos;
        var listCurrentProgress = QuestController.Instance.AchieveProgress;

        for (int i = 0; i < allAchieveGroups.Count; i++)
        {
            if (i >= AllAchieves.Count)
            {
                AllAchieves.Add(Instantiate(UIPrefabs, transform));
            }

            // A per-iteration copy, since the lambda would otherwise see the shared loop variable.
            var copyIndex = i;

            var info = allAchieveGroups[i];
            // AchieveProgress is read at the group's index, so it needs at least as many entries.
            var progress = listCurrentProgress[i];

            // Past the last tier the last one is shown, e.g. three tiers and Level 3 give
            // Infos[2]; a group without tiers gets a default Achieve.
            var achieve = progress.Level < info.Infos.Count ? info.Infos[progress.Level] : (info.Infos.Count == 0 ? new Achieve() : info.Infos[info.Infos.Count - 1]);
            if (!_hasNotice && progress.CurrentNumber >= achieve.NumberNeeded && progress.Level < info.Infos.Count)
            {
                _hasNotice = true;
            }
            AllAchieves[i].SetupData(info, progress, achieve, () =>
                {
                    QuestController.Instance.GetRewardAchieve(listCurrentProgress[copyIndex].Type, AllAchieves[copyIndex].transform.position);
                    FillData();
                }
            );

        }

        UIManager.Instance.AchievementPage.IsHaveAchieve = _hasNotice;
    }
}
