using UnityEngine;

/// <summary>
/// The bottom bar's view: notice badges on its buttons, and the way back to the home page.
/// </summary>
public class BottomOverlayViewer : MonoBehaviour
{
    [SerializeField] private GameObject _notiMission;
    [SerializeField] private GameObject _notiAchievement;

    public void ShowNotiInButton(KindOfNotiBottomBar noti, bool state)
    {
        switch (noti)
        {
            case KindOfNotiBottomBar.Mission:
                _notiMission.SetActive(state);
                break;
            case KindOfNotiBottomBar.Achievement:
                _notiAchievement.SetActive(state);
                break;
        }
    }

    /// <summary>
    /// currentPage has already hidden itself; home is shown, which clears the page stack.
    /// </summary>
    public void BackToHome(PageBase currentPage)
    {
        UIManager.Instance.HomePage.ShowPage();
    }
}
