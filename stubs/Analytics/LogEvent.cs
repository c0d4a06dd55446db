// Stand-in for the game's analytics wrapper (LogEvent over the analytics SDK): log lines only.
using UnityEngine;

public static class LogEvent
{
	public static void FinishLevel(ModePlay mode, int level, bool isWin)
	{
		Debug.Log(string.Format("[Analytics] finish_level mode {0} level {1} {2}", mode, level, isWin ? "win" : "lose"));
	}

	public static void GetCoin(ModePlay mode, int level, int coin)
	{
		Debug.Log(string.Format("[Analytics] get_coin mode {0} level {1} coin {2}", mode, level, coin));
	}
}
