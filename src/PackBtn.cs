/*
 * On click, opens the pack popup for the configured pack type and then tells the home page to hide
 * its pack list.
 */
using UnityEngine;

public class PackBtn : MonoBehaviour
{
    [SerializeField] PackType _type;
    [SerializeField] ButtonAnimation _btnClick;   
    void Start()
    {
        _btnClick.onClick.AddListener(OnPackClick);
    }
    void OnPackClick()
    {
        UIManager.Instance.PackPopup.ShowPack(_type);
        UIManager.Instance.HomePage.TurnOffPack();
    }
}
