/*
 * Shows one start-item slot with its icon and count, and wires its buy button and its main button
 * to handlers supplied by the caller.
 */
using Sydelio;
using UnityEngine;
using UnityEngine.UI;

public class ButtonUseItem : MonoBehaviour
{
    public Image Icon;
    public Text Number;
    public Button BuyMore;
    public Button BaseButton;

    public void SetData(Sprite icon, int currentNumber, System.Action actionButton,
     System.Action<Transform> setBound, System.Action setItemUse)
    {
        Icon.sprite = icon;
        Icon.SetNativeSize();
        Number.text = currentNumber.ToString();
        // Listeners are cleared first, so calling SetData again on the same slot replaces the
        // handlers instead of stacking them.
        BuyMore.onClick.RemoveAllListeners();
        BuyMore.onClick.AddListener(() => actionButton());

        BaseButton.onClick.RemoveAllListeners();
        BaseButton.onClick.AddListener(() => { setBound(transform); });
        BaseButton.onClick.AddListener(() => setItemUse());
    }
}
