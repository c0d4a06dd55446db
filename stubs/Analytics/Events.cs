// Stand-in for the in-house analytics events (Sydelio.Common.Events over the analytics SDK):
// each event is written as a log line; nothing is sent.
using UnityEngine;

namespace Sydelio.Common
{
	public static class Events
	{
		public enum Category
		{
			Item,
		}

		public enum Currency
		{
			Coin,
			Gem,
		}

		public static void ItemAction(string action, string item, Category category, int number)
		{
			Log(string.Format("item_action {0} item {1} category {2} number {3}", action, item, category, number));
		}

		public static void LogOpenScreen(string screen)
		{
			Log("open_screen " + screen);
		}

		public static void LevelComplete(string level, string mode)
		{
			Log(string.Format("level_complete {0} mode {1}", level, mode));
		}

		public static void LevelGameOver(string level, int times)
		{
			Log(string.Format("level_game_over {0} times {1}", level, times));
		}

		public static void CurrencyFlow(string reason, int amount, Currency currency)
		{
			Log(string.Format("currency_flow {0} {1} {2}", reason, amount, currency));
		}

		private static void Log(string line)
		{
			Debug.Log("[Analytics] " + line);
		}
	}
}
