/*
 * Forwards notice checks to the achievement UI controller. Each set of IsHaveAchieve is pushed to
 * the achievement badge on the bottom bar, even when the value is unchanged.
 */
using UnityEngine;

public class AchievementPage : PageBase
{
	bool isHaveAchieve;
	[SerializeField] AchievementUIController _achievementUIController;

	public void CheckNotice()
	{
		_achievementUIController.CheckNotice();
	}

	public bool IsHaveAchieve
	{
		get
		{
			return isHaveAchieve;
		}

		set
		{
			isHaveAchieve = value;

			UIManager.Instance.BottomControler.ShowNotiInBottombar(KindOfNotiBottomBar.Achievement, value);
		}
	}
}
