/*
 * Difficulty choice for the boss battle, opened over the BossBattlePage. Choosing Easy, Medium or
 * Hard returns to that page, which reloads the boss battle data as it shows, and then sets the
 * chosen mode in BossBattleLoader, which also makes the mode's first boss the current one.
 */
using UnityEngine;

public class SelectLevelBossPage : PageBase
{
	[SerializeField] private ButtonAnimation _btnEasy;
	[SerializeField] private ButtonAnimation _btnMedium;
	[SerializeField] private ButtonAnimation _btnHard;

	public override void Awake()
	{
		base.Awake();
		_btnEasy.onClick.AddListener(() => SelectMode(BossBattleLoader.BossBattleMode.Easy));
		_btnMedium.onClick.AddListener(() => SelectMode(BossBattleLoader.BossBattleMode.Medium));
		_btnHard.onClick.AddListener(() => SelectMode(BossBattleLoader.BossBattleMode.Hard));
	}

	private void SelectMode(BossBattleLoader.BossBattleMode mode)
	{
		if (UIManager.IsLockClick) return;
		SoundController.Instance.RunClickSound();

		HideToBackToPrePage();
		if (BossBattleLoader.BossBattleData == null)
		{
			BossBattleLoader.SetBossBattleData(UIManager.Instance.BossBattlePage.BossBattleData);
		}
		BossBattleLoader.SetMode(mode);
	}
}
