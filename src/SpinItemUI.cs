/*
 * One slot of the lucky wheel: the reward's icon and amount. SpinPage fills it.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpinItemUI : MonoBehaviour
{
	public Image Icon;
	public Text Value;
}
