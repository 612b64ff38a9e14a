/*
 * Loads the saved score, crash count and distance on Awake and the unit choice in Start. On each
 * OnGUI call it refreshes three UI Text labels with localized values and may draw a share button.
 * A press asks GoogleGPGS to log in, then submits Score and opens the leaderboard. If login has
 * not finished, a coroutine checks again every second until it has. Nothing is drawn or updated
 * while the loading background is active.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class GoogleLeaderBoards : MonoBehaviour
{
	public Texture ShareButton;
	public GUISkin ShareGUISkin;

	public int Score = 0;
	public int Crashes = 0;
	public int DistanceTraveled = 0;

	public bool ShowLeaderBoards = false;

	public GameObject LoadingText;
	public GameObject LoadingBackground;

	public Text ScoreText;
	public Text CrashesText;
	public Text DistanceText;

	private LanguageManager thisLanguageManager;

	private bool Metric = true;
	private string LeaderBoard = "LEADERBOARD_ID_PLACEHOLDER";

	/// <summary>
	/// Awake runs before Start, so the saved totals are in place before any OnGUI call; a missing
	/// key leaves the value at 0.
	/// </summary>
	private void Awake()
	{
		if (PlayerPrefs.HasKey ("Score")) {
			Score = PlayerPrefs.GetInt ("Score");
		} else {
			Score = 0;
		}

		if (PlayerPrefs.HasKey ("Crashes")) {
			Crashes = PlayerPrefs.GetInt ("Crashes");
		} else {
			Crashes = 0;
		}

		if (PlayerPrefs.HasKey ("DistanceTraveled")) {
			DistanceTraveled = PlayerPrefs.GetInt ("DistanceTraveled");
		} else {
			DistanceTraveled = 0;
		}
	}

	void Start ()
	{
		thisLanguageManager = LanguageManager.Instance;

		Metric = true; 

		// Only the exact string "True" selects kilometres; any other stored value selects miles,
		// and an absent key keeps metric.
		if (PlayerPrefs.HasKey ("Metric")) {
			if (PlayerPrefs.GetString ("Metric") == "True") {
				Metric = true;
			} else {
				Metric = false;
			}
		} else {
			Metric = true; 
		}
	}

	/// <summary>
	/// Each failed check starts a fresh coroutine instead of looping, and there is no retry limit.
	/// </summary>
	private IEnumerator WaitToShowLeaderboard ()
	{
		yield return new WaitForSeconds(1f);
		if (GoogleGPGS.Instance().IsUserLoggedIn()) {

			GoogleGPGS.Instance().SubmitScore(LeaderBoard, this.Score);
			GoogleGPGS.Instance().ShowLeaderboard(LeaderBoard);
		} else {
			StartCoroutine(WaitToShowLeaderboard());
		}
	}

	void ShareScore()
	{
		Debug.Log ("Share Score");
		// Login is requested on every press. If it is already complete, the score goes up at once;
		// otherwise the retry coroutine submits it later.
		GoogleGPGS.Instance().Login ();

		if (GoogleGPGS.Instance().IsUserLoggedIn()) {
			GoogleGPGS.Instance().SubmitScore(LeaderBoard, this.Score);

			GoogleGPGS.Instance().ShowLeaderboard(LeaderBoard);
		} else {
			StartCoroutine(WaitToShowLeaderboard());
		}
	}

	void Update ()
	{

	}

	void OnGUI ()
	{
		if (LoadingBackground.activeInHierarchy) {
			return;
		}

		GUI.skin = ShareGUISkin;
		

		// Sizes are written into the shared skin each frame. A width of 1000 gives 21/25/28, while
		// exactly 900 falls to the 19/19/23 tier.
		if (Screen.width >= 1200) {
			ShareGUISkin.button.fontSize = 30;

			ShareGUISkin.box.fontSize = 30;
			ShareGUISkin.textArea.fontSize = 40;
		} else if (Screen.width > 900) {
			ShareGUISkin.button.fontSize = 21;

			ShareGUISkin.box.fontSize = 25;
			ShareGUISkin.textArea.fontSize = 28;
		} else if (Screen.width > 600) {
			ShareGUISkin.button.fontSize = 19;

			ShareGUISkin.box.fontSize = 19;
			ShareGUISkin.textArea.fontSize = 23;
		} else {
			ShareGUISkin.button.fontSize = 14;

			ShareGUISkin.box.fontSize = 14;
			ShareGUISkin.textArea.fontSize = 18;
		}


		Rect LeaderBoardRect = GUIHelper.screenRect (0.125f, 0.62f, 0.25f, 0.15f);

		// ShowLeaderBoards false always hides the button. With no stored key the flag alone
		// decides; with a key, the stored value must also be "True".
		if (PlayerPrefs.HasKey("Leaderboards")) {
			string LeaderBoards = PlayerPrefs.GetString("Leaderboards");

			if (!ShowLeaderBoards) {
				LeaderBoards = "False";
			}
				
			if (LeaderBoards == "True") {
				if (GUI.Button (LeaderBoardRect, ShareButton)) {
					ShareScore ();
				}
			}
		} else if (ShowLeaderBoards) {
			if (GUI.Button (LeaderBoardRect, ShareButton)) {
				ShareScore ();
			}
		}


		Rect rrScoreTextLeft = GUIHelper.screenRect (0.05f, 0.30f, 0.4f, 0.12f);
		Rect rrScoreTextLeft2 = GUIHelper.screenRect (0.05f, 0.40f, 0.4f, 0.12f);
		Rect rrScoreTextLeft3 = GUIHelper.screenRect (0.05f, 0.50f, 0.4f, 0.12f);

		ScoreText.text = thisLanguageManager.GetTextValue("Menu.Score") + Score;

		// 100 km shows as (int)62.1371 = 62 mi, truncated rather than rounded.
		if (!Metric) {
			DistanceText.text = thisLanguageManager.GetTextValue("Menu.Distance") + ":" + (int) (DistanceTraveled * 0.621371f) + " mi";
		} else {
			DistanceText.text = thisLanguageManager.GetTextValue("Menu.Distance") + ":" + DistanceTraveled + " km";
		}

		CrashesText.text = thisLanguageManager.GetTextValue("Menu.Crashes") + ":" + Crashes;
	}
}
