using System;
using UnityEngine.UI;

/// <summary>
/// Labels of one candy pack button on the Halloween buy popup.
/// </summary>
[Serializable]
public class BtnBuyCandy
{
    public Text txtName;
    public Text txtPrice;
}
