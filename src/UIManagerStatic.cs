using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// PagesName mirrors PageStack by GameObject name, top first, because Stack.ToList enumerates from
/// the top. That lets the history survive a scene change.
/// </summary>
public static class UIManagerStatic
{
    //fix bug quay lại trang page từ level through
    public static void ClearFromTopToHome<T>(this Stack<T> stack) where T : PageBase
    {
        // Pops one entry per name that is not HomePage, then removes the marked names back to
        // front so the indexes stay valid. Example: [Shop, Equipment, HomePage] gives two pops and
        // leaves [HomePage].
        string txtRemove = "Remove";

        for (int i = 0; i < PagesName.Count; i++)
        {
            if (!PagesName[i].Equals($"{nameof(HomePage)}"))
            {
                stack.Pop();
                PagesName[i] = txtRemove;
            }
        }
        
        for (int i = PagesName.Count - 1; i >= 0; i--)
        {
            if (PagesName[i] == txtRemove)
            {
                PagesName.RemoveAt(i);
            }
        }
    }
    public static List<string> PagesName = new List<string>();
    public static Stack<PageBase> PageStack = new Stack<PageBase>();

    public static void PushCustome<T>(this Stack<T> stack, T newEle)  where T : PageBase
    {
        // Reopening the page already on top adds no duplicate entry.
        if (stack.Count == 0 || !stack.Peek().Equals(newEle))
        {
            stack.Push(newEle);
        }

        ConvertStackToListName(stack);
    }

    public static void ClearCustome<T>(this Stack<T> stack)  where T : PageBase
    {
        if (stack == null || stack.Count == 0)
        {
            return;
        }
        
        // Iterates a copy, so stack changes made while pages hide cannot break the loop.
        foreach (var s in stack.ToList())
        {
            if (s != null && s != UIManager.Instance.HomePage)
            {
                s.HideToBackToPrePage();
            }
        }

        stack.Clear();
    }

    private static void ConvertStackToListName<T>(Stack<T> stack) where T : PageBase
    {
        var savedNames = PagesName;
        PagesName = new List<string>();
        var pages = stack.ToList();
        foreach (var s in pages)
        {
            if (s == null)
            {
                // This entry and those below it are pages of an earlier scene. Their names are the
                // bottom of the saved list; the stack is refilled with this scene's pages of all the
                // names, then listed again.
                PagesName.AddRange(savedNames.Skip(savedNames.Count - (pages.Count - PagesName.Count)));
                RefillStackByListName(stack);
                ConvertStackToListName(stack);
                break;
            }
            PagesName.Add(s.name);
        }
    }

    public static T PopCustome<T>(this Stack<T> stack)  where T : PageBase
    {
        // An empty stack falls back to HomePage, so the Pop below always has an element.
        if (stack.Count == 0)
        {
            PushCustome(stack, (T)(object) UIManager.Instance.HomePage);
        }

        T curPage = stack.Pop();
        
        if (curPage == null)
        {
            RefillStackByListName(stack);
            curPage = stack.Pop();
        }
        
        // Index 0 of PagesName is the top of the stack, matching the popped page.
        if(PagesName.Count> 0)
            PagesName.RemoveAt(0);
        return curPage;
    }
    
    public static T PeekCustome<T>(this Stack<T> stack)  where T : PageBase
    {
        T curPage = stack.Peek();
        
        if (curPage == null)
        {
            RefillStackByListName(stack);
            curPage = stack.Peek();
        }
        return curPage;
    }

    public static void UpdateStackWhenBackUiScene()
    {
        List<string> pages = new List<string>(PagesName);

        // Names are stored top first. Reversing them means pushing in order puts the old top back
        // on top. Example: [Shop, Home] becomes [Home, Shop], so Shop ends up on top.
        pages.Reverse();
        PageStack = GetPageStackByListName<PageBase>(pages);
        // In the menu scene, where the stack is used, names with no page here are dropped from the
        // list too, so that it mirrors the stack. Another scene keeps them for the way back.
        if (UIManager.Instance.IsUIScene)
        {
            ConvertStackToListName(PageStack);
        }
    }

    /// <summary>
    /// Refills the stack in place with this scene's pages named in PagesName. The names are top
    /// first, so the stack built from them holds the pages upside down and lists them bottom first.
    /// </summary>
    private static void RefillStackByListName<T>(Stack<T> stack) where T : PageBase
    {
        var pages = GetPageStackByListName<T>(PagesName);
        stack.Clear();
        foreach (var page in pages)
        {
            stack.Push(page);
        }
    }
    
    private static Stack<T> GetPageStackByListName<T>(List<string> pageName) where T : PageBase
    {
        Stack<T> curStack = new Stack<T>();
        foreach (string pName in pageName)
        {
            PageBase curPage = null;

            foreach (var page in UIManager.Instance.ListPageBase)
            {
                if (page != null && page.name == pName)
                {
                    curPage = page;
                    break;
                }
            }
            
            // Names with no matching page are dropped, so the rebuilt stack can be shorter than
            // PagesName.
            if (curPage == null)
            {
                Debug.LogError("Get Element By Name Null : "+ pName);
                continue;
            }
            
            curStack.Push((T)(object) curPage);
        }
        return curStack;
    }

    public static bool RemovePageFromStack<T>(this Stack<T> stack, RemovePageNameFromStack pageName) where T : PageBase
    {
        // Checks only the top entry, by substring of the enum name. PagesName must not be empty.
        var result = PagesName[0].Contains(pageName.ToString());
        if (result)
        {
            PagesName.RemoveAt(0);
            stack.Pop();
            return true;
        }

        return false;
    }
}
