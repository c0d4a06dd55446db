/*
 * Settings: sound and music on or off, the move mode and the move sensitivity. Every choice is kept
 * in PlayerPrefs ("Sound", "Music" and "MoveMode" as 1/0, "Sensitive" through GameConfig) and each
 * change is announced through its GameEvent action.
 */
using Sydelio.Common;
using UnityEngine;
using UnityEngine.UI;

public class SettingPopup : PageBase
{
	public const string SoundKey = "Sound";
	public const string MusicKey = "Music";
	public const string MoveModeKey = "MoveMode";

	private const float MinSensitive = 0.5f;
	private const float MaxSensitive = 2f;
	private const float StepSensitive = 0.1f;

	[SerializeField] private ButtonAnimation _btnSound;
	[SerializeField] private ButtonAnimation _btnMusic;
	[SerializeField] private ButtonAnimation _btnMoveMode;
	[SerializeField] private ButtonAnimation _btnSensitiveDown;
	[SerializeField] private ButtonAnimation _btnSensitiveUp;

	[SerializeField] private Text _txtSound;
	[SerializeField] private Text _txtMusic;
	[SerializeField] private Text _txtMoveMode;
	[SerializeField] private Text _txtSensitive;

	public static bool IsSoundOn
	{
		// A missing key reads as 1, so sound starts on; any stored value other than 1 counts as
		// off.
		get { return PlayerPrefs.GetInt(SoundKey, 1) == 1; }
	}

	public static bool IsMusicOn
	{
		get { return PlayerPrefs.GetInt(MusicKey, 1) == 1; }
	}

	public override void Awake()
	{
		base.Awake();
		// Without a stored key, GameConfig.MoveMode keeps the value it already had.
		GameConfig.MoveMode = PlayerPrefs.GetInt(MoveModeKey, GameConfig.MoveMode);

		_btnSound.onClick.AddListener(ButtonSoundClicked);
		_btnMusic.onClick.AddListener(ButtonMusicClicked);
		_btnMoveMode.onClick.AddListener(ButtonMoveModeClicked);
		_btnSensitiveDown.onClick.AddListener(() => ButtonSensitiveClicked(-StepSensitive));
		_btnSensitiveUp.onClick.AddListener(() => ButtonSensitiveClicked(StepSensitive));
	}

	public override void ShowPage()
	{
		base.ShowPage();
		ShowState();
	}

	private void ButtonSoundClicked()
	{
		if (UIManager.IsLockClick) return;
		SoundController.Instance.RunClickSound();

		// The toggle writes the opposite of the current reading, so any stored value other than 1
		// becomes 1.
		PlayerPrefs.SetInt(SoundKey, IsSoundOn ? 0 : 1);
		if (GameEvent.OnSoundStateChanged != null) GameEvent.OnSoundStateChanged();
		ShowState();
	}

	private void ButtonMusicClicked()
	{
		if (UIManager.IsLockClick) return;
		SoundController.Instance.RunClickSound();

		PlayerPrefs.SetInt(MusicKey, IsMusicOn ? 0 : 1);
		// SoundController's handler reads IsMusicOn, so the key must be written before the event
		// is raised or the music would follow the old setting.
		if (GameEvent.OnMusicStateChanged != null) GameEvent.OnMusicStateChanged();
		ShowState();
	}

	/// <summary>
	/// Switches between the two move modes, 1 (the default) and 0.
	/// </summary>
	private void ButtonMoveModeClicked()
	{
		if (UIManager.IsLockClick) return;
		SoundController.Instance.RunClickSound();

		// Any mode other than 1 becomes 1, so an out-of-range stored mode falls back to 1 on the
		// first click.
		GameConfig.MoveMode = GameConfig.MoveMode == 1 ? 0 : 1;
		PlayerPrefs.SetInt(MoveModeKey, GameConfig.MoveMode);
		if (GameEvent.OnMoveModeChanged != null) GameEvent.OnMoveModeChanged();
		ShowState();
	}

	private void ButtonSensitiveClicked(float delta)
	{
		if (UIManager.IsLockClick) return;
		SoundController.Instance.RunClickSound();

		// Each step starts from the current GameConfig.Sensitive; clamping and rounding in
		// SetSensitive keep repeated presses on tenths, e.g. 1.9 + 0.1 gives 2.0 and a further
		// press stays 2.0.
		SetSensitive(GameConfig.Sensitive + delta);
	}

	/// <summary>
	/// Keeps the sensitivity between 0.5 and 2, rounded to one decimal.
	/// </summary>
	public void SetSensitive(float value)
	{
		// Example: 1.96 is inside the range, ×10 is 19.6, which rounds to 20, and /10 gives 2.0;
		// 0.3 is clamped up to 0.5 first.
		GameConfig.Sensitive = Mathf.Round(Mathf.Clamp(value, MinSensitive, MaxSensitive) * 10f) / 10f;
		ShowState();
	}

	private void ShowState()
	{
		_txtSound.text = IsSoundOn ? "ON" : "OFF";
		_txtMusic.text = IsMusicOn ? "ON" : "OFF";
		_txtMoveMode.text = "MODE " + GameConfig.MoveMode;
		// The "0.0" format shows the one decimal that SetSensitive keeps.
		_txtSensitive.text = GameConfig.Sensitive.ToString("0.0");
	}
}
