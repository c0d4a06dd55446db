using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Sits beside BossBattleDataViewLoader on one difficulty's boss list. Tapping a boss of the list
/// chooses this difficulty for the next fight; the fight starts at the mode's first boss, and bosses
/// already passed (up to the UI-unlocked stage) can be skipped in game. Bosses past that stage are
/// locked.
/// </summary>
public class ScrollLevelBossBattleController : MonoBehaviour
{
    private BossBattleLoader.BossBattleMode _mode;
    private Dictionary<int, int> _bossesKey;

    /// <summary>
    /// BossKey to one-based stage.
    /// </summary>
    public void SetBossesKey(Dictionary<int, int> bossesKey)
    {
        _bossesKey = bossesKey;
    }

    /// <summary>
    /// Children are in reverse stage order: child 0 is the last stage. Each boss element's own
    /// Button selects the mode.
    /// </summary>
    public void BeforeSpawnElement(BossBattleLoader.BossBattleMode mode, int count)
    {
        _mode = mode;
        // Passing the count also pulls a stored UI stage past the list back to its end.
        int unlockedStage = BossBattleLoader.GetLevelUnlockedUI(mode, count);

        for (int i = 0; i < transform.childCount && i < count; i++)
        {
            int stage = count - 1 - i;
            Button button = transform.GetChild(i).GetComponent<Button>();
            if (button == null) continue;

            button.interactable = stage <= unlockedStage;
            button.onClick.RemoveAllListeners();
            button.onClick.AddListener(SelectMode);
        }
    }

    private void SelectMode()
    {
        if (UIManager.IsLockClick) return;
        SoundController.Instance.RunClickSound();

        BossBattleLoader.SetMode(_mode);
        Debug.Log(string.Format("Boss battle {0}: {1} stages, first boss {2}", _mode, _bossesKey.Count, BossBattleLoader.CurrentBossKey));
    }
}
