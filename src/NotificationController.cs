/*
 * Schedules local reminder notifications while the app is paused and removes them when it resumes.
 * On pause, CallNotiComeBack measures seconds since midnight and schedules reminders at the 28800
 * and 72000 second marks: at most one still ahead today on channel 1, then both marks on each of
 * the next seven days on channels 2 to 8. On resume, shown notifications are cleared and every
 * scheduled channel is cancelled.
 */
using UnityEngine;

using Sydelio.Notification;

public class NotificationController : Sydelio.Common.MonoService<NotificationController>
{
    public string[] Title;
    public string[] Message;
    private int[] _notiChannels = new int[]
    {
        1, 2, 3, 4, 5, 6, 7, 8
    };
    private int _totalSecondInDay = 86400;
    private int _timeInDay = 28800;
    private int _timeInNight = 72000;

    public override void OnAwake()
    {

    }

    void OnApplicationPause(bool isPause)
    {
        if (isPause)
        {
            CallNotiComeBack();
        }
        else
        {
            Notification.ClearNotifications();
            for (int i = 0; i < _notiChannels.Length; i++)
            {
                Notification.CancelNotification(_notiChannels[i]);
            }
        }
    }

    public void CallNotiComeBack()
    {
        int current = Mathf.CeilToInt(float.Parse(System.DateTime.Now.TimeOfDay.TotalSeconds.ToString()));
        int send = 5;
        int delayToMorning = _timeInDay - current;
        int delayToEvening = _timeInNight - current;
        // Picks whichever mark is still ahead today. At 36000 seconds, 36000 ≥ 28800, so send =
        // 72000 − 36000 = 36000. Past 72000 both deltas are negative and nothing is sent for
        // today.
        send = current < _timeInDay ? delayToMorning : delayToEvening;
        if (send > 0)
        {
            Notification.SendNotification(_notiChannels[0], (long)(send * 1000), Title[Random.Range(0, Title.Length)], Message[Random.Range(0, Message.Length)], Color.black);
        }
        for (int i = 1; i < _notiChannels.Length; i++)
        {
            int dayOffset = (i) * _totalSecondInDay;
            // A negative delta still works here. At 36000 seconds, delayToMorning = −7200, so day
            // 1 fires 86400 − 7200 = 79200 seconds from now, which is tomorrow's morning mark.
            Notification.SendNotification(_notiChannels[i], (long)((dayOffset + delayToMorning) * 1000), Title[Random.Range(0, Title.Length)], Message[Random.Range(0, Message.Length)], Color.black);
            Notification.SendNotification(_notiChannels[i], (long)((dayOffset + delayToEvening) * 1000), Title[Random.Range(0, Title.Length)], Message[Random.Range(0, Message.Length)], Color.black);
        }
    }
}
