/*
 * Forwards notice checks to the mission UI controller. Each set of IsHaveMission is pushed to the
 * mission badge on the bottom bar, even when the value is unchanged.
 */
using UnityEngine;

public class MissionPage : PageBase
{
    bool isHaveMission;
    [SerializeField] MissionUIController _missionUIController;

    public void CheckNotice()
    {
        _missionUIController.CheckNotice();
    }

    public bool IsHaveMission
    {
        get
        {
            return isHaveMission;
        }

        set
        {
            isHaveMission = value;

            UIManager.Instance.BottomControler.ShowNotiInBottombar(KindOfNotiBottomBar.Mission, value);

        }
    }
}
