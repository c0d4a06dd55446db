/*
 * Shows a ship or drone summary read from an ObjectSelected record, or an empty slot when given
 * null; ObjectSelected only carries the fields this view reads.
 */
using Sydelio;
using UnityEngine;
using UnityEngine.UI;

public class DroidShipUI : MonoBehaviour
{
    public Image Icon;
    public GameObject[] Stars;
    public Text Level;
    public _2dxFX_ColorChange ColorChange;

    public void SetData(ObjectSelected obj)
    {
        if (obj == null)
        {
            Icon.sprite = null;
            Icon.color = Color.clear;
            Level.text = string.Empty;

            for (int i = 0; i < Stars.Length; i++)
            {
                Stars[i].SetActive(false);
            }


        }
        else
        {
            Icon.sprite = obj.Icon;
            Icon.color = Color.white;
            GameHelper.SetSizeFollowWidth(Icon, 80);
            ColorChange._Tolerance = obj.IsLock ? 1f : 0f;
            Level.text = obj.IsLock ? string.Empty : obj.CurrentLevel;
            // Lights the first Star badges: with Star 3 and five badges, indices 0 to 2 are on,
            // and a Star of zero or less lights none.
            for (int i = 0; i < Stars.Length; i++)
            {
                Stars[i].SetActive(i < obj.Star);
            }
        }
    }
}

public class ObjectSelected
{
    public Sprite Icon;
    public int Star;
    public bool IsLock;
    public string CurrentLevel;
}
