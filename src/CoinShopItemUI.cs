/*
 * One offer cell of the coin shop. CoinShopPage fills its fields and wires its buy button.
 */
using UnityEngine;
using UnityEngine.UI;

public class CoinShopItemUI : MonoBehaviour
{
	public Image Icon;
	public Text Content;
	public Text Value;
	public Text Price;
	public Text OldPrice;
	public Text Sale;
	/// <summary>
	/// The first-purchase bonus badge.
	/// </summary>
	public GameObject Bonus;
	public ButtonAnimation BtnBuy;
}
