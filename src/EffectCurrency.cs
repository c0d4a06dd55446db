/*
 * Shows currency-gain feedback on the HUD in two ways. A floating "+ n" label drifts and fades on
 * the coin, gem or fuel text. A burst of pooled icons scatters from a point and then flies to the
 * matching HUD target. Other code reaches the component through the static Instance set in Awake.
 * The label path runs from the three jump methods into SetUp, while IconFlow sizes the burst from
 * the shop offer thresholds in GameData and returns each icon to the ImageEfxPool after its final
 * pulse.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Sydelio;
using Sydelio.Common;


public class EffectCurrency : MonoBehaviour
{
	/// <summary>
	/// Set in Awake, so callers reach whichever instance awoke most recently.
	/// </summary>
	public static EffectCurrency Instance;

	[SerializeField] private Transform _coinTrans;
	[SerializeField] private Transform _gemTrans;
	[SerializeField] private Transform _fuelTrans;


	[SerializeField] private float _duration = 0.5f;
	[SerializeField] private float _distance = -50;

	[SerializeField] private float _sizeScaleOut = 1.1f;
	[Header("Config")]
	[SerializeField] private float _alpha;

	[Header("Parameter time")]
	[SerializeField] private float _radius;
	[SerializeField] private float _timeOut = 2f;
	[SerializeField] private float _timeTo = 5f;
	[SerializeField] private float _timeBlow = 0.2f;
	/// <summary>
	/// Icon counts per shop band: index i is used when the amount reaches the offer threshold at
	/// index i - 1, and the last entry is the fallback when no band sets a count.
	/// </summary>
	[SerializeField] private int[] _numberUse = new int[] { 3,10,15,20,30,50,100 };

	[Header("Efx")]
	[SerializeField] private ParticleSystem _coinEfx;
	[SerializeField] private ParticleSystem _gemEfx;

	[Header("Show")]
	public Text Fuel;
	public Text Gem;
	public Text Coin;
	public Transform Icon;
	void Awake()
    {
		Instance = this;
    }

	/// <summary>
	/// A zero amount shows nothing, and SetUp drops negative amounts, so only positive gains reach
	/// the label.
	/// </summary>
	public void CoinJump(int number)
	{
		if (number == 0)
			return;
		SetUp(Coin, number);
	}

	public void GemJump(int number)
	{
		if (number == 0)
			return;
		SetUp(Gem, number);
	}

	public void FuelJump(int number)
	{
		if (number == 0)
			return;
		SetUp(Fuel, number);
	}



	void SetUp(Text textShow, int number)
    {
		if (number < 0)
			return;

		// Killing with completion fires the pending onComplete callbacks, which put the label back
		// at its rest position and full alpha, so the position read below is the resting spot even
		// while an earlier jump is still running.
		textShow.DOKill(true);
		textShow.transform.DOKill(true);

		textShow.text = number > 0 ? "+ " + number : number.ToString();

		Vector3 currentPosition = textShow.transform.localPosition;

		textShow.gameObject.SetActive(true);
		// Moves relative to the current spot, by default 50 units down over 0.5 seconds, then
		// snaps back and hides the label.
		textShow.transform.DOLocalMoveY(_distance, _duration).SetRelative(true).onComplete += () =>
		  {
			  textShow.transform.localPosition = currentPosition;
			  textShow.gameObject.SetActive(false);
		  };

		// Setting alpha back to 1 on completion keeps the next jump from starting faded.
		textShow.DOFade(_alpha, _duration).onComplete += () =>
		{
			Color textColor = textShow.color;
			textColor.a = 1f;
			textShow.color = textColor;
		};
	}


	public void IconFlow(Vector3 startPosition,int number,TypeReward typeCurrency)
    {
		var dataConfig = DataConfig.Instance;
		// Only coin, fuel and gem have sprites here; any other reward type leaves this null and
		// the method shows nothing.
		var iconSprite = typeCurrency == TypeReward.Coin ? dataConfig.CoinSprite : typeCurrency == TypeReward.Fuel ? dataConfig.FuelSprite : typeCurrency == TypeReward.Gem ? dataConfig.GemSprite : null;
		if (iconSprite == null)
			return;

		// Read once here, so icons fly to where the HUD counter was when the burst started.
		Vector3 positionTo = typeCurrency == TypeReward.Coin ? _coinTrans.position : typeCurrency == TypeReward.Fuel  ? _fuelTrans.position : _gemTrans.position;

		var shopCoinData = GameData.Instance.ShopCoinData;
		var offers = typeCurrency == TypeReward.Coin ? shopCoinData.Coins : typeCurrency == TypeReward.Fuel ? shopCoinData.Fule : shopCoinData.Gem;
		int iconCount = 0;
		// Picks how many icons to fly from the shop thresholds. With thresholds 100, 500, 1000 and
		// the default counts, 50 gives 3 icons and 600 gives 15. _numberUse needs at least as many
		// entries as offers, and offers must not be empty.
		if (number < offers[0].Value)
		{
			iconCount = _numberUse[0];
		}
		else
		{
			// Each pass checks the threshold before index i and keeps the last match; with a
			// single offer the loop never runs and the fallback below applies.
			for (int i = 1; i < offers.Count; i++)
			{
				if (number >= offers[i - 1].Value)
				{
					iconCount = _numberUse[i];
				}
			}
		}

		if (iconCount == 0)
			iconCount = _numberUse[_numberUse.Length - 1];

		for(int i = 0; i < iconCount; i++)
		{
			Transform icon = Sydelio.Common.Singleton<ImageEfxPool>.Instance.Pool.Spawn(Icon).transform;

			icon.position = startPosition;
			icon.localScale = Vector2.one * 1.2f;

			Vector2 target = Vector2.zero;
			target.x = UnityEngine.Random.Range(-1f, 1f);
			target.y = UnityEngine.Random.Range(-1f, 1f);
			// Gives a point on a circle of _radius around the start, in a random direction.
			target = target.normalized * _radius;

			// The scatter phase lasts a random time between half of _timeOut and _timeOut, 1 to 2
			// seconds by default, so icons leave the burst staggered.
			icon.DOMove(target, UnityEngine.Random.Range(_timeOut / 2, _timeOut)).SetEase(Ease.InOutQuart).SetRelative(true).OnComplete(() => {

				icon.DOMove(positionTo, _timeTo).SetEase(Ease.Linear).OnComplete(() =>
				{
					// The isPlaying checks keep arriving icons from restarting a burst that is
					// already playing; fuel has no particle effect.
					if(typeCurrency == TypeReward.Coin && !_coinEfx.isPlaying)
                    {
						_coinEfx.Play();
                    }    
					else if (typeCurrency == TypeReward.Gem && !_gemEfx.isPlaying)
					{
						_gemEfx.Play();
					}

					// Pulses up to _sizeScaleOut and back over two _timeBlow steps before the icon
					// returns to the pool.
					icon.DOScale(_sizeScaleOut, _timeBlow).OnComplete(() =>
					{
						icon.DOScale(Vector3.one, _timeBlow).OnComplete(() => {
							Singleton<ImageEfxPool>.Instance.Pool.Despawn(icon);
						});
					});
				});

			});

			Image image = icon.GetComponent<Image>();
			image.sprite = iconSprite;
			image.SetNativeSize();


		}
	}
}
