// Stand-in for Stan's Assets' Ultimate Mobile game service (sign-in, leaderboards, achievements): Connect
// connects at once; it keeps the scores and achievement progress it is given and answers from them; the
// two Show...UI calls print what the service's screens would show.
using System;
using System.Collections.Generic;

public enum UM_ConnectionState { DISCONNECTED, CONNECTED }

public class UM_Score
{
	public long CurrencyScore;
}

public class UM_GameServiceManager : SA.Common.Pattern.Singleton<UM_GameServiceManager>
{
	static UM_ConnectionState s_state;
	static readonly Dictionary<string, long> s_scores = new Dictionary<string, long>();
	static readonly Dictionary<string, float> s_achievements = new Dictionary<string, float>();

	public static event Action OnPlayerConnected;

	public UM_ConnectionState ConnectionSate { get { return s_state; } }

	public void Connect()
	{
		s_state = UM_ConnectionState.CONNECTED;
		if (OnPlayerConnected != null) OnPlayerConnected();
	}

	public void IncrementAchievement(string achievementId, float percentages)
	{
		float progress;
		s_achievements.TryGetValue(achievementId, out progress);
		s_achievements[achievementId] = Math.Min(100f, progress + percentages);
	}

	public UM_Score GetCurrentPlayerScore(string leaderBoardId)
	{
		long score;
		s_scores.TryGetValue(leaderBoardId, out score);
		return new UM_Score { CurrencyScore = score };
	}

	public void SubmitScore(string leaderBoardId, long score)
	{
		s_scores[leaderBoardId] = score;
	}

	public void ShowLeaderBoardUI(string leaderBoardId)
	{
		Console.WriteLine("[Game service] leaderboard " + leaderBoardId + ": " + GetCurrentPlayerScore(leaderBoardId).CurrencyScore);
	}

	public void ShowAchievementsUI()
	{
		Console.WriteLine("[Game service] achievements: " + (s_achievements.Count == 0 ? "none" : string.Join(", ", FormatAchievements())));
	}

	static IEnumerable<string> FormatAchievements()
	{
		foreach (KeyValuePair<string, float> pair in s_achievements)
			yield return pair.Key + " " + pair.Value + "%";
	}

	/// <summary>Not the service's: a new run starts signed out with nothing kept.</summary>
	public static void ResetService()
	{
		s_state = UM_ConnectionState.DISCONNECTED;
		s_scores.Clear();
		s_achievements.Clear();
		OnPlayerConnected = null;
	}
}
