/*
 * Page whose show and hide overrides only defer to PageBase behavior.
 */
using UnityEngine;

public class CommingSoon1Page : PageBase
{
    public override void HideToNextToNewPage()
    {
        base.HideToNextToNewPage();
    }

    public override void ShowPage()
    {
        base.ShowPage();
    }
}
