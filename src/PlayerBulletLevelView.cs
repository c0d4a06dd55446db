/*
 * Shows a level from 0 to 10 on ten markers, which _items must hold. Markers below the level get
 * the on sprite at 0.75 scale and the rest get the off sprite at full size, so level 3 lights
 * markers 0 to 2.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PlayerBulletLevelView : MonoBehaviour
{
    [SerializeField] List<Image> _items;

    [SerializeField] Sprite _onColor;
    [SerializeField] Sprite _offColor;

    int _oldLevel;

    public void SetLevel(int level)
    {
        for (int i = 0; i < level; i++)
        {
            _items[i].sprite = _onColor;
            _items[i].transform.localScale = Vector3.one * 0.75f;
        }
        for (int i = level; i < 10; i++)
        {
            _items[i].sprite = _offColor;
            _items[i].transform.localScale = Vector3.one;
        }

        _oldLevel = level;
    }
}
