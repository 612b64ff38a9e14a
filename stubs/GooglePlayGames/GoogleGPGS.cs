// Stand-in for the Google Play Games sign-in and leaderboard service (not rebuilt here): Login
// signs in at once, each board keeps its best score, and showing a board prints it.
using System.Collections.Generic;
using UnityEngine;

public class GoogleGPGS
{
	static GoogleGPGS instance;
	bool loggedIn;
	readonly Dictionary<string, long> best = new Dictionary<string, long>();

	public static GoogleGPGS Instance() => instance ?? (instance = new GoogleGPGS());

	public void Login()
	{
		loggedIn = true;
		Debug.Log("Signed in");
	}

	public bool IsUserLoggedIn() => loggedIn;

	public void SubmitScore(string board, long score)
	{
		if (!best.TryGetValue(board, out long old) || score > old) best[board] = score;
	}

	public void ShowLeaderboard(string board) =>
		Debug.Log("Leaderboard " + board + ": " + (best.TryGetValue(board, out long score) ? score.ToString() : "no score"));
}
