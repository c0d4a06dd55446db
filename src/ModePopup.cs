/*
 * Runs a tabbed popup whose content panel collapses and re-expands, by tweening AllContent's
 * height, each time the selected tab changes. ShowPage fades in the background and tabs and opens
 * tab 0 without the collapse step. ButtonChangeTab shrinks the panel to zero, swaps the active
 * content at zero height, then grows it back to its earlier height. _stillAnim blocks new tab
 * changes until the grow tween finishes. Closing fades the tabs out and collapses the panel, then
 * calls the base hide.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Sydelio.Common;

public class ModePopup : PageBase
{
    public GameObject FirstBuyContent;

    [Header("For anim")]
    public Color ColorDeselect;
    public float TimeCloseAndOpen = .15f;

    public Image[] ItemTabs;
    public GameObject[] ItemContents;
    public ContentSizeFitter SizeFitter;
    public RectTransform AllContent;
    public Image Background;

    /// <summary>
    /// Set in ChangePanel and cleared only in OpenPanelAnim's OnComplete, so a tab press made
    /// during a tween is dropped rather than queued.
    /// </summary>
    private bool _stillAnim = false;

    public override void ShowPage()
    {
        Background.DOFade(0.85f, TimeCloseAndOpen);
        ItemTabs.ToList().ForEach(image => image.DOFade(1f, TimeCloseAndOpen));
        ChangePanel(0, true);
        base.ShowPage();
    }

    public void ButtonChangeTab(int index)
    {
        ChangePanel(index);
    }

    /// <summary>
    /// ItemContents and ItemTabs must line up by index, and index must be valid for both. With
    /// three tabs and index 1, content 1 and tab 1 open while the other two of each close.
    /// </summary>
    void ChangePanel(int index, bool isStart = false)
    {
        //If still animation you can't press, avoid bug
        if (_stillAnim) return;

        _stillAnim = true;

        var pnlOpen = ItemContents[index];
        var pnlClose = new System.Collections.Generic.List<GameObject>(ItemContents);
        pnlClose.RemoveAt(index);

        var tabUse = ItemTabs.ElementAt(index);
        var tabClose = new System.Collections.Generic.List<Image>(ItemTabs);
        tabClose.RemoveAt(index);

        if (!isStart)
        {
            ClosePanelAnim(() =>
            {
                pnlOpen.SetActive(true);
                pnlClose.ForEach(o => o.SetActive(false));
            });
            ChangeAnimButton(tabUse, tabClose);
        }
        else
        {
            // On first show the panel grows from zero to its current height with no collapse step.
            // All tabs snap to the deselected look, then the chosen tab tweens to white at width
            // 150.
            SizeFitter.enabled = true;
            OpenPanelAnim(AllContent.sizeDelta.y);

            DeselectAll();

            pnlOpen.SetActive(true);
            pnlClose.ForEach(o => o.SetActive(false));

            tabUse.DOSetSizeFollowWidth(150, TimeCloseAndOpen).SetEase(Ease.OutCubic);
            tabUse.DOColor(Color.white, TimeCloseAndOpen);
        }
    }

    /// <summary>
    /// Records the height at call time and tweens it to zero. At zero it runs finishClose, then
    /// grows back to the recorded height, so content is swapped while hidden. When this hides the
    /// popup, the grow tween still runs after base.HideToBackToPrePage.
    /// </summary>
    void ClosePanelAnim(System.Action finishClose)
    {
        var size = AllContent.sizeDelta.y;

        DOVirtual.Float(size, 0f, TimeCloseAndOpen, value =>
        {
            var newSize = AllContent.sizeDelta;
            newSize.y = value;
            AllContent.sizeDelta = newSize;
        }).SetEase(Ease.OutCubic).OnComplete(() =>
        {
            finishClose();
            OpenPanelAnim(size);
        });

        SizeFitter.enabled = true;
    }

    /// <summary>
    /// Tab tweens last twice TimeCloseAndOpen, matching collapse plus reopen; with the default 0.15
    /// that is 0.3 seconds. The selected tab goes to width 150 and white, the others to 120 and
    /// ColorDeselect.
    /// </summary>
    void ChangeAnimButton(Image tabUse, System.Collections.Generic.List<Image> tabClose)
    {
        tabUse.DOSetSizeFollowWidth(150, TimeCloseAndOpen * 2f).SetEase(Ease.OutCubic);
        tabUse.DOColor(Color.white, TimeCloseAndOpen * 2);

        tabClose.ForEach(image => image.DOSetSizeFollowWidth(120, TimeCloseAndOpen * 2).SetEase(Ease.OutCubic));
        tabClose.ForEach(image => image.DOColor(ColorDeselect, TimeCloseAndOpen * 2));
    }

    void OpenPanelAnim(float baseSize)
    {
        DOVirtual.Float(0, baseSize, TimeCloseAndOpen, value =>
        {
            var newSize = AllContent.sizeDelta;
            newSize.y = value;
            AllContent.sizeDelta = newSize;
        }).SetEase(Ease.OutCubic).OnComplete(() =>
        {
            SizeFitter.enabled = false;
            _stillAnim = false;
        });
    }

    void DeselectAll()
    {
        for (int i = 0; i < ItemTabs.Length; i++)
        {
            ItemTabs[i].SetSizeFollowWidth(120);
            ItemTabs[i].color = ColorDeselect;
        }
    }

    /// <summary>
    /// Also fades every tab's alpha to zero, which ShowPage reverses with its fade back to 1.
    /// </summary>
    void DeselectAnimAll()
    {
        var tabs = ItemTabs.ToList();

        tabs.ForEach(image => image.DOSetSizeFollowWidth(120, TimeCloseAndOpen));
        tabs.ForEach(image => image.DOColor(ColorDeselect, TimeCloseAndOpen));
        tabs.ForEach(image => image.DOFade(0f, TimeCloseAndOpen));
    }

    public override void HideToBackToPrePage()
    {
        DeselectAnimAll();
        Background.DOFade(0f, TimeCloseAndOpen);
        ClosePanelAnim(base.HideToBackToPrePage);
    }
}
