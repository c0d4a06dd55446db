/*
 * In-game HUD: the boss HP bar, the bullet level bar, the score and the pause button. The score
 * follows GamePlayState.OnInGameScoreChanged while the page is shown.
 */
using Sydelio;
using Sydelio.Common;
using UnityEngine;
using UnityEngine.UI;

public class GamePage : PageBase
{
	public BossHpBar BossHpBar;
	public PlayerBulletLevelView BulletLevelView;

	[SerializeField] private ButtonAnimation _btnPause;
	[SerializeField] private Text _txtScore;

	public override void Awake()
	{
		base.Awake();
		_btnPause.onClick.AddListener(ButtonPauseClicked);
	}

	private void OnEnable()
	{
		Service<GamePlayState>.Instance.OnInGameScoreChanged += ShowScore;
		ShowScore();
	}

	private void OnDisable()
	{
		Service<GamePlayState>.Instance.OnInGameScoreChanged -= ShowScore;
	}

	private void ShowScore()
	{
		_txtScore.text = Service<GamePlayState>.Instance.InGameScore.ToString();
	}

	/// <summary>
	/// Ignored while another popup (win, game over, revive, pause) is already open. An Endless run is
	/// marked as quit until the pause popup closes (PopupPause.OnDisable), so an app ended meanwhile
	/// loses the run's score.
	/// </summary>
	private void ButtonPauseClicked()
	{
		if (UIManager.IsLockClick) return;
		if (UIManager.Instance.PopupPage.gameObject.activeInHierarchy) return;

		SoundController.Instance.RunClickSound();
		if (Service<GamePlayState>.Instance.ModePlay == ModePlay.Endless)
			GameData.Instance.BackupData.OnEndlessPause(true);
		UIManager.Instance.PopupPage.ShowGamePausePopup();
	}
}
