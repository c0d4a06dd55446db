/*
 * A page type with only an empty constructor, so all behavior comes from PageBase.
 */
using UnityEngine;
using UnityEngine.UI;

public class LPPage : PageBase
{
    public LPPage()
    {
    }
}
