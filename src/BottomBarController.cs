/*
 * Forwards bottom-bar notification toggles and back-to-home requests to the assigned
 * BottomOverlayViewer, adding no logic of its own.
 */
using UnityEngine;

public class BottomBarController : MonoBehaviour
{
    [SerializeField] private BottomOverlayViewer _bottomOverlayViewer;

    public void ShowNotiInBottombar(KindOfNotiBottomBar noti, bool state)
    {
        _bottomOverlayViewer.ShowNotiInButton(noti, state);
    }

    public void BackToHome(PageBase currentPage)
    {
        _bottomOverlayViewer.BackToHome(currentPage);	
    }
}
