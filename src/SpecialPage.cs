/*
 * Drives the special-offers page: it fills the special, loyalty and first-buy package lists from
 * the game data and switches between tabbed content panels with tweened animations. A switch
 * collapses the shared content area to zero height, swaps the active panel, then grows the area
 * back, while the chosen tab grows and whitens and the others shrink and dim. The shared
 * UIManager.IsLockClick flag is set when a switch starts and cleared only when the reopening tween
 * completes, so clicks during an animation are ignored.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Linq;
using Sydelio.Common;
using Random = UnityEngine.Random;

public class SpecialPage : PageBase
{
    public GameObject ItemSpecial;
    public GameObject Loyalty;
    public GameObject ItemStart;
    public GameObject FirstBuyContent;
    public Image[] ItemTabs;
    public GameObject[] ItemContents;
    public float TimeCloseAndOpen = 0.15f;
    public ContentSizeFitter SizeFitter;
    public RectTransform AllContent;
    public float Size = 732;
    public Image Background;

    [Header("For anim")]
    public Color ColorDeselect;
    bool _isSaveSize;

    [Header("FOR USA QK")]    
    [SerializeField]
    GameObject _tabUSA;
    [SerializeField]
    GameObject _contentUSA;


    void Start()
    {
        InitData();
        bool isUsa = string.Compare(GameData.Region, "USA", StringComparison.Ordinal)==0;
        // The regional tab appears only when the region string matches exactly and the remote flag
        // is on.
        _tabUSA.SetActive(isUsa && ConfigByFireBase.IsShowUSADependence);
    }

    public void ButtonOpenFromStart(int index)
    {
        Background.DOFade(0.85f, TimeCloseAndOpen);
        ItemTabs.ToList().ForEach(image =>
        {
            image.DOFade(1f, TimeCloseAndOpen);
        });

        // Opens as a first show: the panel grows from zero without the collapse step.
        ChangePanel(index, true);
        ShowPage();
    }

    public void ButtonChangeTab(int index)
    {
        ChangePanel(index);
    }

    void ChangePanel(int index, bool isStart = false)
    {
        if (UIManager.IsLockClick) return;
        UIManager.IsLockClick = true;

        GameObject pnlOpen = ItemContents[index];
        List<GameObject> pnlClose = new List<GameObject>(ItemContents);
        // Every panel and tab except the chosen index goes into the close lists.
        pnlClose.RemoveAt(index);

        Image tabOpen = ItemTabs[index];
        List<Image> tabsClose = new List<Image>(ItemTabs);
        tabsClose.RemoveAt(index);


        if (!isStart)
        {
            ClosePanelAnim(() =>
            {
                pnlOpen.SetActive(true);
                pnlClose.ForEach(o => o.SetActive(false));
            });

            ChangeAnimButton(tabOpen, tabsClose);
        }
        else
        {
            SizeFitter.enabled = true;
            OpenPanelAnim(AllContent.sizeDelta.y);

            DeselectAll();
            pnlOpen.SetActive(true);

            pnlClose.ForEach(o => o.SetActive(false));
            // Selected tabs are sized to 150 and deselected ones to 120 throughout this page.
            GameHelperDOTween.DOSetSizeFollowWidth(tabOpen, 150, TimeCloseAndOpen).SetEase(Ease.InBack);
            tabOpen.DOColor(Color.white, TimeCloseAndOpen);
        }
    }

    void ClosePanelAnim(System.Action finishClose)
    {
        // The expanded height is captured once, on the first close, and reused afterwards, so
        // later content changes don't alter the target height.
        if (!_isSaveSize)
        {
            Size = AllContent.sizeDelta.y;
            _isSaveSize = true;
        }

        float currentSize = Size;
        DOVirtual.Float(currentSize, 0, TimeCloseAndOpen, value =>
        {
            Vector2 size = AllContent.sizeDelta;
            size.y = value;
            AllContent.sizeDelta = size;
        })
        .SetEase(Ease.InBack).OnComplete(() =>
        {
            finishClose();
            // The reopen always follows the close, and its completion releases the click lock; the
            // hide path relies on this too.
            OpenPanelAnim(currentSize);
        });

        SizeFitter.enabled = true;
    }

    void ChangeAnimButton(Image tabOpen, List<Image> tabsClose)
    {
        GameHelperDOTween.DOSetSizeFollowWidth(tabOpen, 150, TimeCloseAndOpen * 2).SetEase(Ease.InBack);
        tabOpen.DOColor(Color.white, TimeCloseAndOpen * 2);

        tabsClose.ForEach(image =>
        {
            GameHelperDOTween.DOSetSizeFollowWidth(image, 120, TimeCloseAndOpen * 2).SetEase(Ease.InBack);
        });
        tabsClose.ForEach(image =>
        {
            image.DOColor(ColorDeselect, TimeCloseAndOpen * 2);
        });
    }

    void OpenPanelAnim(float baseSize)
    {
        DOVirtual.Float(0, baseSize, TimeCloseAndOpen, value =>
        {
            Vector2 size = AllContent.sizeDelta;
            size.y = value;
            AllContent.sizeDelta = size;
        })
        .SetEase(Ease.InBack)
        .OnComplete(() =>
        {
            SizeFitter.enabled = false;
            UIManager.IsLockClick = false;
        });
    }

    void DeselectAll()
    {
        for (int i = 0; i < ItemTabs.Length; i++)
        {
            // Snaps every tab to the deselected size and color without tweening, so the start path
            // animates only the chosen tab.
            GameHelper.SetSizeFollowWidth(ItemTabs[i], 120);
            ItemTabs[i].color = ColorDeselect;
        }
    }

    void DeselectAnimAll()
    {
        List<Image> allImage = ItemTabs.ToList();
        allImage.ForEach(image =>
        {
            GameHelperDOTween.DOSetSizeFollowWidth(image, 120, TimeCloseAndOpen);
        });
        allImage.ForEach(image =>
        {
           
               image.DOColor(ColorDeselect, TimeCloseAndOpen);
        });
        allImage.ForEach(image =>
        {
            image.DOFade(0f, TimeCloseAndOpen);
        });
    }

    public override void HideToBackToPrePage()
    {
        if (UIManager.IsLockClick) return;
        DeselectAnimAll();
        // Tabs and background fade out, then the content collapses before the base page hide runs.
        Background.DOFade(0, TimeCloseAndOpen);
        ClosePanelAnim(base.HideToBackToPrePage);
    }

    void InitData()
    {
        SpecialPackageData data = MonoService<GameData>.Instance.SpecialData;

        for (int i = 0; i < data.SpecialPackages.Count; i++)
        {
            // Items are reused by child index under the template's parent. A copy is added
            // whenever there are fewer children than packages, and extra children are left
            // untouched.
            if (ItemSpecial.transform.parent.childCount <= i)
            {
                Instantiate(ItemSpecial, ItemSpecial.transform.parent);
            }

            SpecialItemUI ui = ItemSpecial.transform.parent.GetChild(i).GetComponent<SpecialItemUI>();
            ui.Package = data.SpecialPackages[i];
        }

        for (int i = 0; i < data.LoyaltyPoint.Count; i++)
        {
            if (Loyalty.transform.parent.childCount <= i)
            {
                Instantiate(Loyalty, Loyalty.transform.parent);
            }

            LoyaltyPointPackage ui = Loyalty.transform.parent.GetChild(i).GetComponent<LoyaltyPointPackage>();
            ui.Package = data.LoyaltyPoint[i];
        }
        SpecialItemUI itemBuyFirst = FirstBuyContent.transform.GetChild(0).GetComponent<SpecialItemUI>();
        // Random.Range with int bounds excludes the upper bound, so any first-buy package can be
        // picked.
        itemBuyFirst.Package = data.FirstBuy[Random.Range(0, data.FirstBuy.Count)];
    }
}
