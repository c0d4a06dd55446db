// Stand-in for the in-house ads plug-in (Sydelio ads: interstitials and rewarded videos).
// There is no ad network: a rewarded video is always available and is reported as watched, so
// the caller's success path runs; an interstitial is only logged, then reported closed.
using System;
using System.Collections.Generic;
using UnityEngine;

// src imports Sydelio.Ad (NormalModeControler) but names nothing from it; the callers reach the
// ads through Sydelio.Common.
namespace Sydelio.Ad
{
}

namespace Sydelio.Common
{
	public static class Ads
	{
		private static readonly List<Action<AdsEvent.OnRewardVideoChanged>> _rewardVideoListeners =
			new List<Action<AdsEvent.OnRewardVideoChanged>>();

		public static void ShowInterstitial(string placement, Action onClosed = null)
		{
			Debug.Log("[Ads] interstitial " + placement);
			if (onClosed != null)
			{
				onClosed();
			}
		}

		public static bool HasRewardVideo()
		{
			return true;
		}

		/// <summary>
		/// showMode and showDelay tune how the network presents the video; the video here is
		/// reported watched at once.
		/// </summary>
		public static void ShowRewardVideo(string placement, Action onRewarded, Action onFailed = null, int showMode = 0, float showDelay = 0f)
		{
			Debug.Log("[Ads] rewarded video " + placement + " watched");
			if (onRewarded != null)
			{
				onRewarded();
			}
		}

		/// <summary>
		/// The video is loaded from the start, so a new listener is told at once that one is
		/// available; availability never changes after that.
		/// </summary>
		public static void RegisterOnRewardVideoChanged(Action<AdsEvent.OnRewardVideoChanged> listener)
		{
			_rewardVideoListeners.Add(listener);
			listener(new AdsEvent.OnRewardVideoChanged(HasRewardVideo()));
		}

		public static void UnRegisterOnRewardVideoChanged(Action<AdsEvent.OnRewardVideoChanged> listener)
		{
			_rewardVideoListeners.Remove(listener);
		}
	}

	public static class AdsEvent
	{
		public struct OnRewardVideoChanged
		{
			public bool available;

			public OnRewardVideoChanged(bool available)
			{
				this.available = available;
			}
		}
	}
}
