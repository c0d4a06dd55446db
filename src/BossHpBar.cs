/*
 * Boss HP bar of the in-game HUD. InitHpBar shows it full for a boss of the given HP; SetHp moves
 * the fill to the boss's current HP.
 */
using UnityEngine;
using UnityEngine.UI;

public class BossHpBar : MonoBehaviour
{
	[SerializeField] private Image _fill;

	private float _maxHp;

	public void InitHpBar(float hp)
	{
		_maxHp = hp;
		gameObject.SetActive(true);
		SetHp(hp);
	}

	/// <summary>
	/// Clamped to 0..1 of the HP given to InitHpBar.
	/// </summary>
	public void SetHp(float curHp)
	{
		_fill.fillAmount = _maxHp > 0 ? Mathf.Clamp01(curHp / _maxHp) : 0;
	}
}
