/*
 * Level map. It holds one LevelItemUI cell per level up to GameConfig.NumLevelOfGame: the cells
 * already under the container, then copies of the cell prefab for the rest. A copy keeps its boss
 * marker only when its level has a boss wave. LevelItemUI draws each cell as
 * open or locked against PlayerInfo.CurrentLevel, and a tap on an open cell comes back here through
 * SetSelect, which puts the selection mark on it. The page also leads to the Endless, Boss Battle
 * and Halloween pages, which then sit above it in the page history.
 */
using System;
using System.Collections.Generic;
using Sydelio;
using Sydelio.Common;
using UnityEngine;
using UnityEngine.UI;

public class SelectLevelPage : PageBase
{
	[SerializeField] private CreateLockImg _levelContainer;
	[SerializeField] private LevelItemUI _levelPrefab;
	[SerializeField] private LevelSelectMark _selectMark;
	[SerializeField] private ScrollRect _scrollRect;

	[Header("Modes")]
	[SerializeField] private ButtonAnimation _btnEndless;
	[SerializeField] private ButtonAnimation _btnBossBattle;
	[SerializeField] private ButtonAnimation _btnHalloween;

	private readonly List<LevelItemUI> _levels = new List<LevelItemUI>();
	private LevelItemUI _selectedLevel;

	public override void Awake()
	{
		base.Awake();
		_btnEndless.onClick.AddListener(ButtonEndlessClicked);
		_btnBossBattle.onClick.AddListener(ButtonBossBattleClicked);
		_btnHalloween.onClick.AddListener(ButtonHalloweenClicked);
		_selectMark.OnFocus = () => FocusLevel(_selectedLevel);
	}

	public override void ShowPage()
	{
		base.ShowPage();
		Init();
	}

	public override void ShowPageWhenOpenUIScene()
	{
		base.ShowPageWhenOpenUIScene();
		Init();
	}

	private void Init()
	{
		if (_levels.Count == 0)
		{
			BuildLevels();
		}
		SelectCurrentLevel();
	}

	private void BuildLevels()
	{
		_levelPrefab.gameObject.SetActive(false);

		foreach (var item in _levelContainer.GetComponentsInChildren<LevelItemUI>(true))
		{
			if (item != _levelPrefab)
			{
				_levels.Add(item);
			}
		}

		for (int level = _levels.Count; level < GameConfig.Instance.NumLevelOfGame; level++)
		{
			// The copy stays inactive until its level is set, so its first OnEnable draws that
			// level.
			var item = Instantiate(_levelPrefab, _levelContainer.transform);
			item.Level = level;
			item.name = "Level" + (level + 1);
			SetBossMarker(item);
			_levels.Add(item);
			item.gameObject.SetActive(true);
		}

		for (int i = 0; i < _levels.Count; i++)
		{
			_levels[i].TxtLevel.text = (_levels[i].Level + 1).ToString();
		}
	}

	private void SetBossMarker(LevelItemUI item)
	{
		var data = LevelService.Instance.GetById(item.Level);
		bool isBoss = data != null && data.Waves.Exists(wave => wave.WaveType == WaveType.Boss);
		if (!isBoss && item.Boss)
		{
			Destroy(item.Boss);
			item.Boss = null;
		}
	}

	/// <summary>
	/// Marks the newest open level, or the last level once every level is open.
	/// </summary>
	private void SelectCurrentLevel()
	{
		int current = Mathf.Min(MonoService<GameData>.Instance.PlayerInfo.CurrentLevel, _levels.Count - 1);
		var item = _levels.Find(level => level.Level == current);
		if (item)
		{
			SetSelect(item, null);
			FocusLevel(item);
		}
	}

	/// <summary>
	/// Moves the selection mark onto the item and switches it to its boss or normal look. The
	/// action runs through the mark, which skips it while clicks are locked.
	/// </summary>
	public void SetSelect(LevelItemUI item, Action action)
	{
		_selectedLevel = item;
		_selectMark.transform.SetParent(item.transform);
		_selectMark.transform.localPosition = Vector3.zero;

		if (item.Boss)
		{
			_selectMark.SetSelectBossLevel(action);
		}
		else
		{
			_selectMark.SetSelectNormalLevel(action);
		}
	}

	/// <summary>
	/// Scrolls the map so the item is in view; level 1 is at the bottom.
	/// </summary>
	private void FocusLevel(LevelItemUI item)
	{
		if (!item || _levels.Count < 2)
		{
			return;
		}
		_scrollRect.verticalNormalizedPosition = item.Level / (float)(_levels.Count - 1);
	}

	private void ButtonEndlessClicked()
	{
		if (UIManager.IsLockClick) return;
		SoundController.Instance.RunClickSound();

		Service<GamePlayState>.Instance.IsTry = false;
		Service<GamePlayState>.Instance.ModePlay = ModePlay.Endless;
		HideToNextToNewPage();
		UIManager.Instance.EndlessPage.ShowPage();
	}

	private void ButtonBossBattleClicked()
	{
		if (UIManager.IsLockClick) return;
		SoundController.Instance.RunClickSound();

		Service<GamePlayState>.Instance.IsTry = false;
		HideToNextToNewPage();
		UIManager.Instance.BossBattlePage.ShowPage();
	}

	private void ButtonHalloweenClicked()
	{
		if (UIManager.IsLockClick) return;
		SoundController.Instance.RunClickSound();

		Service<GamePlayState>.Instance.IsTry = false;
		HideToNextToNewPage();
		UIManager.Instance.HalloweenPage.ShowPage();
	}
}
