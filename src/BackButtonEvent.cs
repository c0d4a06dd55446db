using UnityEngine;

/// <summary>
/// Put on a page that uses the device back key: a back press goes back from that page.
/// </summary>
public class BackButtonEvent : MonoBehaviour
{
    public void OnBack()
    {
        GetComponent<PageBase>().HideToBackToPrePage();
    }
}
