/*
 * Lucky wheel. Its slots are SpinData.Items, or SpinData.ItemSpecial when the player's rank has
 * IsSpinReward. A spin draws one slot with weights from the slots' Rate, turns the wheel until that
 * slot is under the pointer at the top, then pays it through PlayerInfo.GetReward(TypeReward,
 * Value, Number). There is one free spin each time CountDownController.CountDownFree runs out, and
 * one spin for a rewarded video each time CountDownVideo runs out. The home badge shows while the
 * free spin is ready.
 */
using System.Collections.Generic;
using DG.Tweening;
using Sydelio;
using Sydelio.Common;
using UnityEngine;
using UnityEngine.UI;

public class SpinPage : PageBase
{
	[SerializeField] private Transform _wheel;
	[SerializeField] private SpinItemUI _itemPrefab;
	[SerializeField] private ButtonAnimation _btnFreeSpin;
	[SerializeField] private ButtonAnimation _btnVideoSpin;
	[SerializeField] private Text _txtFreeTime;
	[SerializeField] private Text _txtVideoTime;

	[SerializeField] private float _spinTime = 4f;
	[SerializeField] private int _numberRound = 5;

	private readonly List<SpinItemUI> _items = new List<SpinItemUI>();
	private List<SpinItemData> _slots;
	private bool _isSpinning;

	public override void Awake()
	{
		base.Awake();
		_btnFreeSpin.onClick.AddListener(ButtonFreeSpinClicked);
		_btnVideoSpin.onClick.AddListener(ButtonVideoSpinClicked);
		_itemPrefab.gameObject.SetActive(false);
	}

	private void OnEnable()
	{
		var countDown = MonoService<CountDownController>.Instance;
		if (countDown)
		{
			countDown.CountDownFree.OnTick += ShowButtons;
			countDown.CountDownFree.OnStateChanged += ShowButtons;
			countDown.CountDownVideo.OnTick += ShowButtons;
			countDown.CountDownVideo.OnStateChanged += ShowButtons;
		}
	}

	private void OnDisable()
	{
		var countDown = MonoService<CountDownController>.Instance;
		if (countDown)
		{
			countDown.CountDownFree.OnTick -= ShowButtons;
			countDown.CountDownFree.OnStateChanged -= ShowButtons;
			countDown.CountDownVideo.OnTick -= ShowButtons;
			countDown.CountDownVideo.OnStateChanged -= ShowButtons;
		}
	}

	public override void ShowPage()
	{
		base.ShowPage();
		if (!_isSpinning)
		{
			LoadWheel();
		}
		ShowButtons();
	}

	public override void HideToBackToPrePage()
	{
		if (_isSpinning) return;
		base.HideToBackToPrePage();
	}

	public void ShowNotifi()
	{
		var countDown = MonoService<CountDownController>.Instance;
		UIManager.Instance.HomePage.NotifiSpin.SetActive(countDown && countDown.CountDownFree.Done);
	}

	/// <summary>
	/// Slot i sits at -i × (360 / count) degrees on the wheel, so the wheel turned to
	/// +i × (360 / count) brings it to the top.
	/// </summary>
	private void LoadWheel()
	{
		var gameData = MonoService<GameData>.Instance;
		_slots = gameData.GetRankInfo().IsSpinReward && gameData.SpinData.ItemSpecial.Count > 0
			? gameData.SpinData.ItemSpecial
			: gameData.SpinData.Items;

		_wheel.eulerAngles = Vector3.zero;
		float step = 360f / _slots.Count;
		for (int i = 0; i < _slots.Count; i++)
		{
			if (i >= _items.Count)
			{
				_items.Add(Instantiate(_itemPrefab, _wheel));
			}

			var slot = _slots[i];
			var cell = _items[i];
			cell.gameObject.SetActive(true);
			cell.transform.eulerAngles = new Vector3(0, 0, -i * step);
			cell.Icon.sprite = slot.Icon;
			GameHelper.SetSizeFollowWidth(cell.Icon, slot.IconSize);
			cell.Value.text = slot.TypeReward == TypeReward.Ship ? string.Empty : string.Format("x{0}", slot.Value * slot.Number);
		}

		for (int i = _slots.Count; i < _items.Count; i++)
		{
			_items[i].gameObject.SetActive(false);
		}
	}

	private void ShowButtons()
	{
		var countDown = MonoService<CountDownController>.Instance;
		if (!countDown)
		{
			_btnFreeSpin.interactable = false;
			_btnVideoSpin.interactable = false;
			return;
		}

		var free = countDown.CountDownFree;
		var video = countDown.CountDownVideo;
		_btnFreeSpin.interactable = !_isSpinning && free.Done;
		_txtFreeTime.text = free.Done ? "FREE" : free.GetTime();
		_btnVideoSpin.interactable = !_isSpinning && video.Done && Ads.HasRewardVideo();
		_txtVideoTime.text = video.Done ? string.Empty : video.GetTime();
	}

	private void ButtonFreeSpinClicked()
	{
		if (UIManager.IsLockClick || _isSpinning) return;
		SoundController.Instance.RunClickSound();

		var countDown = MonoService<CountDownController>.Instance;
		if (!countDown || !countDown.CountDownFree.Done) return;

		countDown.CountDownFree.StartCountDown(true);
		ShowNotifi();
		Spin();
	}

	private void ButtonVideoSpinClicked()
	{
		if (UIManager.IsLockClick || _isSpinning) return;
		SoundController.Instance.RunClickSound();

		var countDown = MonoService<CountDownController>.Instance;
		if (!countDown || !countDown.CountDownVideo.Done || !Ads.HasRewardVideo()) return;

		MonoService<GameData>.Instance.DontLoadAds();
		Ads.ShowRewardVideo("Spin", () =>
		{
			countDown.CountDownVideo.StartCountDown(true);
			Spin();
		}, ShowButtons);
	}

	private void Spin()
	{
		int index = PickSlot();
		_isSpinning = true;
		ShowButtons();

		float from = _wheel.eulerAngles.z % 360f;
		if (from < 0)
		{
			from += 360f;
		}
		float to = 360f * _numberRound + index * 360f / _slots.Count;
		DOVirtual.Float(from, to, _spinTime, z => _wheel.eulerAngles = new Vector3(0, 0, z))
			.SetEase(Ease.OutCubic)
			.OnComplete(() => GiveReward(index));
	}

	/// <summary>
	/// Each slot's chance is its Rate over the sum of all rates; with no positive rate every slot
	/// is equally likely.
	/// </summary>
	private int PickSlot()
	{
		int total = 0;
		for (int i = 0; i < _slots.Count; i++)
		{
			total += Mathf.Max(0, _slots[i].Rate);
		}

		if (total <= 0)
		{
			return Random.Range(0, _slots.Count);
		}

		int roll = Random.Range(0, total);
		for (int i = 0; i < _slots.Count; i++)
		{
			roll -= Mathf.Max(0, _slots[i].Rate);
			if (roll < 0)
			{
				return i;
			}
		}
		return _slots.Count - 1;
	}

	/// <summary>
	/// Ships and items are announced; currencies fly to their counters.
	/// </summary>
	private void GiveReward(int index)
	{
		var slot = _slots[index];
		_isSpinning = false;

		MonoService<GameData>.Instance.PlayerInfo.GetReward(slot.TypeReward, slot.Value, slot.Number);

		int amount = slot.Value * slot.Number;
		if (slot.TypeReward == TypeReward.Ship || slot.TypeReward == TypeReward.Bomb || slot.TypeReward == TypeReward.Item3
			|| slot.TypeReward == TypeReward.Item5 || slot.TypeReward == TypeReward.Item10)
		{
			UIManager.Instance.Announce.StartAnnounce(string.Empty, "Get reward", slot.Icon,
				slot.TypeReward == TypeReward.Ship ? 0 : amount, true);
		}
		else if (EffectCurrency.Instance)
		{
			EffectCurrency.Instance.IconFlow(_items[index].transform.position, amount, slot.TypeReward);
		}

		ShowButtons();
	}
}
