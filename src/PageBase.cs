/*
 * Base behaviour shared by UI pages: showing, hiding, returning to the previous page, and an
 * opening animation. ShowPage activates the page, pushes it onto the shared page stack unless it
 * is already on top, registers the back-button handler, brings the page to the front and sets the
 * bottom bar's visibility. HideToBackToPrePage deactivates the page and pops the stack to reopen
 * whatever lies beneath. UIManager.IsLockClick is raised when a hidden page starts showing, and
 * FinishAnim or HidePage lowers it again.
 */
using DG.Tweening;
using Sydelio.Common;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PageBase : MonoBehaviour
{
    public bool IsSetLastSibling = true;
    public bool UseBack;
    public bool AllowShowOverride;
    public bool AllowShowBottomBar;
    public PageAppearMode AppearMode;
    public Animator Ani;
    protected bool IsInAnim;
    public AssignTutorial _assign;
    public string NamePage = string.Empty;
    [SerializeField] protected ButtonAnimation _btnBack;
    float PI = Mathf.PI;

    List<Image> _imageComponents = new List<Image>();

    public virtual void Awake() {
        // Falls back to a tutorial assignment on the same object when none was set in the
        // inspector.
        if (!_assign)
        {
            _assign = GetComponent<AssignTutorial>();
        }
      
        if (_btnBack)
        {
            // The back button closes this page and returns to the one below it on the stack.
            _btnBack.onClick.AddListener(HideToBackToPrePage);
        }
    }
    public virtual void HideToNextToNewPage()
    {
        HidePage();
    }
    void HidePage()
    {
       UIManager.IsLockClick = false;
        if (UIManager.IsLockClick)
        {
            return;
        }
        PrintStack();
        gameObject.SetActive(false);
        SoundController.Instance.RunClickSound();
    }
    public void HidePageNonAction()
    {
        HidePage();
    }
    public virtual void HideToBackToPrePage()
    {
        HidePage();
        BackToPrePage();
    }

    void BackToPrePage()
    {
        if (UIManagerStatic.PageStack.Count > 0 && UIManager.Instance.IsUIScene)
        {
            // Removes the top entry, which is this page if it was opened through ShowPage and
            // nothing was pushed after it.
            var page = UIManagerStatic.PopCustome<PageBase>(UIManagerStatic.PageStack);

            if (page)
            {
                // A page other than home that uses the bottom bar is handed to the bottom
                // controller. Otherwise, the page now on top is shown again, with its bottom bar
                // restored first if it uses one.
                if (page.AllowShowBottomBar && !page.Equals(UIManager.Instance.HomePage) )
                {
                    UIManager.Instance.BottomControler.BackToHome(page);
                }
                else
                {
                    if (UIManagerStatic.PageStack.Count > 0)
                    {
                        var nextPage = UIManagerStatic.PageStack.Peek();
                        if (nextPage.AllowShowBottomBar)
                        {
                            nextPage.ShowBottomBar(true);
                        }
                        PrintStack();
                        nextPage.ShowPage();
                    }
                   
                }
            }
        }
    }

    /// <summary>
    /// Runs the same steps as ShowPage, except that the page stack is left untouched and the bottom
    /// bar is null-checked.
    /// </summary>
    public virtual void ShowPageWhenOpenUIScene()
    {
        if (Ani != null)
        {
            Ani.Play("Show");
        }

        if (!gameObject.activeInHierarchy)
        {
            UIManager.IsLockClick = true;
        }

        gameObject.SetActive(true);
        LogScreen();
        if (UseBack)
        {
            var backEvent = GetComponent<BackButtonEvent>();
            BackButtonController.AddBack(backEvent);
        }
        if (IsSetLastSibling)
        {
            transform.SetAsLastSibling();
        }
        var bottomBar = UIManager.Instance.BottomControler;
        if (bottomBar)
        {
            bottomBar.gameObject.SetActive(AllowShowBottomBar);
        }
    }

    void PrintStack()
    {
    }
    public virtual void ShowPage()
    {
        if (Ani != null)
        {
            Ani.Play("Show");
        }

        // Only a page going from hidden to shown locks clicks; showing a page that is already
        // visible leaves the lock as it is.
        if (!gameObject.activeInHierarchy)
        {
            UIManager.IsLockClick = true;
        }

        gameObject.SetActive(true);
        if (UIManager.Instance.IsUIScene)
        {
            if (UIManagerStatic.PageStack != null)
            {
                // Pushing only when this page is not already on top keeps repeated ShowPage calls
                // from stacking duplicates, so one back press is enough to leave it.
                if (UIManagerStatic.PageStack.Count == 0 || (UIManagerStatic.PageStack.Count > 0
                    && !UIManagerStatic.PeekCustome<PageBase>(UIManagerStatic.PageStack).Equals(this)))
                {
                    UIManagerStatic.PushCustome(UIManagerStatic.PageStack, this);
                }
            }
            else
            {
                if (UIManagerStatic.PageStack != null && UIManagerStatic.PageStack.Count > 0
                    && UIManagerStatic.PeekCustome<PageBase>(UIManagerStatic.PageStack).Equals(UIManager.Instance.HomePage))
                {
                    UIManagerStatic.ClearCustome<PageBase>(UIManagerStatic.PageStack);
                    UIManagerStatic.PushCustome<PageBase>(UIManagerStatic.PageStack, UIManager.Instance.HomePage);
                }
               
            }
            PrintStack();
        }
      
       

        LogScreen();

        if (UseBack)
        {
            var backEvent = GetComponent<BackButtonEvent>();
            BackButtonController.AddBack(backEvent);
        }

        if (IsSetLastSibling)
        {
            // Moving the page to the last sibling draws it above its siblings in the canvas.
            transform.SetAsLastSibling();
        }

        if (UIManager.Instance.IsUIScene)
        {
            UIManager.Instance.BottomControler.gameObject.SetActive(AllowShowBottomBar);
        }
    }

    public void LogScreen()
    {
        Events.LogOpenScreen(NamePage);
    }

    public virtual void FinishAnim()
    {
        UIManager.IsLockClick = false;
        if (_assign && TutorialController.Instance)
        {
            TutorialController.Instance.CheckTutorial(_assign.TutorialsInPage);
        }
    }

    void ShowBottomBar(bool state)
    {
        var bottomBar = UIManager.Instance.BottomControler;
        if (bottomBar)
        {
            bottomBar.gameObject.SetActive(state);
        }
    }

    /// <summary>
    /// Jumps the scale up by the deltas and tweens it back, while every child image starts at
    /// minAlpha and fades to opaque white. For example, with a scale of 1 and deltaX of 0.2, the
    /// page snaps to 1.2 wide and shrinks back to 1 over time seconds.
    /// </summary>
    public virtual void DoAnimation(float deltaX, float deltaY, float minAlpha, Ease kindEase, float time = 1f)
    {
        var oldScale = transform.localScale;
        transform.localScale = new Vector3(oldScale.x + deltaX, oldScale.y + deltaY, oldScale.z);
        var scale = transform.localScale;

        // The image list is gathered once and cached, so images added to the page later are not
        // faded.
        if (_imageComponents.Count == 0)
        {
            GetAllChildHasComponent(ref _imageComponents, transform);
        }

        float timeChangeColor = time;
        transform.DOScaleY(scale.y - deltaY, time).SetEase(kindEase).OnUpdate(() => { });
        transform.DOScaleX(scale.x - deltaX, time).SetEase(kindEase);
        
        for (int i = 0; i < _imageComponents.Count; i++)
        {
            var element = _imageComponents[i];
            element.color = new Color(1f, 1f, 1f, minAlpha);
            element.DOColor(new Color(1f, 1f, 1f, 1f), timeChangeColor).SetEase(kindEase);
        }

    }


    /// <summary>
    /// Walks the hierarchy depth first and adds each match after its children, so the root comes
    /// last; the outer loop body runs at most once, and only when the transform has children.
    /// </summary>
    void GetAllChildHasComponent<T>(ref List<T> components, Transform trans) where T : Component
    {
        for (bool hasChildren = true; HasChildren(trans) && hasChildren; hasChildren = false)
        {
            for (int i = 0; i < trans.childCount; i++)
            {
                GetAllChildHasComponent(ref components, trans.GetChild(i));
            }
        }

        T component = trans.GetComponent<T>();

        if (component != null)
        {
            components.Add(component);
        }
    }


    bool HasChildren(Transform trans)
    {
        return trans.childCount > 0;
    }
}
