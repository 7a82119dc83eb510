// Stand-in for Google Play's sign-in and leaderboards, which are not rebuilt: not connected until a caller
// sets the state; the manager keeps the best score per leaderboard and the achievements reported.
using System.Collections.Generic;
using UnityEngine;

public enum GPConnectionState { STATE_DISCONNECTED, STATE_CONNECTED }

public static class GooglePlayConnection
{
	public static GPConnectionState state;
}

public class GooglePlayManager
{
	public static GooglePlayManager instance = new GooglePlayManager();
	public Dictionary<string, int> scores = new Dictionary<string, int>();
	public List<string> achievements = new List<string>();

	public void submitScore (string leaderboard, int score)
	{
		Debug.Log("Google Play: score " + score + " to " + leaderboard);
		if (!scores.ContainsKey(leaderboard) || scores[leaderboard] < score)
			scores[leaderboard] = score;
	}

	public void reportAchievement (string id)
	{
		Debug.Log("Google Play: achievement " + id);
		achievements.Add(id);
	}
}
