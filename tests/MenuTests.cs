using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests
{
	[Fact]
	public void MainMenuFirstStartShowsTheDefaultRouteAndStartsIt()
	{
		// Night and Rain are seeded as "True", but the test expects them to read "False" after the
		// menu's first start.
		Play.Load(0, ("Night", "True"), ("Rain", "True"));
		Assert.Equal("High", PlayerPrefs.GetString("PerformanceLevel"));
		Assert.Equal(3, QualitySettings.GetQualityLevel());
		Assert.Equal(new[] { "True", "True", "False", "False" }, new[] { "Slider", "OppositeTrain", "Night", "Rain" }.Select(PlayerPrefs.GetString));
		Assert.Equal(new[] { "Southern England", "Options", "Start" }, new[] { "SceneName", "OptionName", "StartName" }.Select(Play.Text));
		Assert.Equal(10, PlayerPrefs.GetInt("LevelRequested"));
		Assert.Equal("SouthernEngland", Play.Get<UnityEngine.UI.Image>("Background").sprite.name);
		// Drawn holds only the labels from the last repaint pass, so this is the menu's complete
		// set of GUI buttons.
		Assert.Equal(new[] { "Twitter", "MoreGames" }, UnityPlayer.Drawn);
		Assert.Contains("Analytics StartLevel Level=0", Play.Run("call Menu StartSelectedLevel"));
		// The default route is started through scene 11 rather than loaded directly.
		Assert.Equal(11, Application.loadedLevel);
	}

	[Fact]
	public void MenuFirstStartQualityFollowsTheMemory()
	{
		// A left shift by 20 turns megabytes into bytes: 500 << 20 is 524,288,000. That value
		// becomes the GC heap's hard limit while the menu starts for the first time.
		foreach (var (megabytes, name, level) in new[] { (500UL, "Very Low", 0), (768UL, "Low", 1) })
		{
			System.AppContext.SetData("GCHeapHardLimit", megabytes << 20);
			System.GC.RefreshMemoryLimit();
			try { Play.Load(0); }
			finally
			{
				// This runs before the assert, whether or not the load threw, so the cap is lifted
				// before anything else runs.
				System.AppContext.SetData("GCHeapHardLimit", 0UL);
				System.GC.RefreshMemoryLimit();
			}
			Assert.Equal((name, level), (PlayerPrefs.GetString("PerformanceLevel"), QualitySettings.GetQualityLevel()));
		}
	}

	[Fact]
	public void MenuKeepsStoredSettingsAndLanguage()
	{
		// A stored CurrentLevel of 3 gives LevelRequested 12. With no stored level (the first
		// test), the value is 0 and LevelRequested is 10.
		Play.Load(0, ("Lang", "de"), ("PerformanceLevel", "Low"), ("CurrentLevel", 3));
		Assert.Equal(new[] { "Indien", "Optionen", "Starten" }, new[] { "SceneName", "OptionName", "StartName" }.Select(Play.Text));
		Assert.Equal("Low", PlayerPrefs.GetString("PerformanceLevel"));
		Assert.Equal(12, PlayerPrefs.GetInt("LevelRequested"));
	}

	[Fact]
	public void MenuRoutesWrapBothWaysAndTheKidsRouteLoadsDirectly()
	{
		// The expected path runs as follows. Next goes from 0 to 1 (LevelRequested 2). Prev twice
		// goes 1, 0, then wraps to 9, where LevelRequested is 8. Next wraps 9 back to 0 (10). Prev
		// returns to 9, and starting it loads scene 8 itself, with no chooser in between.
		Play.Load(0);
		Play.Run("call Menu NextLevel");
		Assert.Equal(("Mountain Pass", 1, 2), (Play.Text("SceneName"), PlayerPrefs.GetInt("CurrentLevel"), PlayerPrefs.GetInt("LevelRequested")));
		Play.Run("call Menu PrevLevel");
		Play.Run("call Menu PrevLevel");
		Assert.Equal(("Kids", 9, 8), (Play.Text("SceneName"), PlayerPrefs.GetInt("CurrentLevel"), PlayerPrefs.GetInt("LevelRequested")));
		Assert.Equal("Kids", Play.Get<UnityEngine.UI.Image>("Background").sprite.name);
		Play.Run("call Menu NextLevel");
		Assert.Equal(10, PlayerPrefs.GetInt("LevelRequested"));
		Play.Run("call Menu PrevLevel");
		Play.Run("call Menu StartSelectedLevel");
		Assert.Equal(8, Application.loadedLevel);
	}

	/// <summary>
	/// Each row gives the stored LevelRequested and the scene loaded: both route loaders go through
	/// scene 13, and the options loader stores and loads 9.
	/// </summary>
	[Theory]
	[InlineData("LoadDesertScene", 1, 13)]
	[InlineData("LoadIndianScene", 12, 13)]
	[InlineData("LoadOptionsScene", 9, 9)]
	public void MenuDirectLoadersStoreTheirIdAndLoad(string loader, int id, int scene)
	{
		Play.Load(0);
		Play.Run("call Menu " + loader);
		Assert.Equal((id, scene), (PlayerPrefs.GetInt("LevelRequested"), Application.loadedLevel));
	}

	[Fact]
	public void MenuButtonsControllerAndEscape()
	{
		Play.Load(0);
		Assert.Equal("OpenURL https://twitter.com/example_studio\n", Play.Run("click Twitter"));
		Assert.Contains("OpenURL https://play.google.com/", Play.Run("click MoreGames"));
		Play.Run("axis Vertical3 1");
		// Vertical3 is held at 1 while the focus is sampled every 0.1 s. Distinct keeps the order
		// in which names are first seen, so the asserts expect 11 names, with "0" first seen right
		// after "10": the focus wraps from the last control back to the first.
		var focus = Enumerable.Range(0, 60).Select(i => { Play.Run("wait 0.1"); return GUI.GetNameOfFocusedControl(); }).Distinct().ToList();
		Assert.Equal(11, focus.Count);
		Assert.Equal("0", focus[focus.IndexOf("10") + 1]);
		Play.Run("key Escape");
		Assert.True(UnityPlayer.QuitRequested);
		// QuitRequested is a static field, so it is cleared here to keep the next test from seeing
		// it.
		UnityPlayer.QuitRequested = false;
	}

	[Fact]
	public void OptionsQualityCyclesStoresAndApplies()
	{
		Play.Load(0);
		Play.Run("load 9");
		// Each row lists the label shown, then the name and quality level expected after one
		// click. The four clicks take the cycle all the way back to High.
		foreach (var (label, next, level) in new[] { ("High", "Very Low", 0), ("Very Low", "Low", 1), ("Low", "Medium", 2), ("Medium", "High", 3) })
		{
			Assert.Contains("Quality: " + label, UnityPlayer.Drawn);
			Play.Run("click Quality: " + label);
			Assert.Equal((next, level), (PlayerPrefs.GetString("PerformanceLevel"), QualitySettings.GetQualityLevel()));
		}
		Play.Run("click Back");
		Assert.Equal(0, Application.loadedLevel);
	}

	[Fact]
	public void OptionsFirstLaunchShowsTheDefaults()
	{
		Play.Load(9);
		// Opening options with no stored settings, without passing through the menu, shows
		// Quality: Low.
		Assert.Equal(new[] { "Quality: Low", "Derailment: On", "Units: Metric", "English", "Speed Control: Slider", "Opposite Train: Off", "Back", "Speed: Real", "Leaderboards: On" }, UnityPlayer.Drawn);
	}

	[Fact]
	public void OptionsTogglesAreStoredAtOnce()
	{
		Play.Load(9, ("Metric", "True"), ("Leaderboards", "False"));
		// The seeds make Units show Metric and Leaderboards show Off. Each click flips the stored
		// string, and the clicked label must then be gone from Drawn because it now reads the
		// other way.
		foreach (var (label, key, value) in new[] { ("Derailment: On", "CrashesEnabled", "False"), ("Units: Metric", "Metric", "False"),
			("Leaderboards: Off", "Leaderboards", "True"), ("Opposite Train: Off", "OppositeTrain", "True"),
			("Speed Control: Buttons", "Slider", "True"), ("Speed: Real", "RealSpeed", "False") })
		{
			Play.Run("click " + label);
			Assert.Equal(value, PlayerPrefs.GetString(key));
			Assert.DoesNotContain(label, UnityPlayer.Drawn);
		}
	}

	[Fact]
	public void OptionsLanguageButtonStepsThroughTheSortedList()
	{
		Play.Load(9);
		// Each button shows the current language's name, and a click stores the next code. The
		// last click (Deutsch) goes back to "en", so clicking English again selects Italian and
		// its Back label.
		foreach (var (label, next) in new[] { ("English", "it"), ("Italiano", "pl"), ("Polski", "pt"), ("Português", "ru"), ("Pусский", "de"), ("Deutsch", "en") })
		{
			Play.Run("click " + label);
			Assert.Equal(next, PlayerPrefs.GetString("Lang"));
		}
		Play.Run("click English");
		Assert.Contains("Indietro", UnityPlayer.Drawn);
	}

	[Theory]
	[InlineData("key Escape")]
	[InlineData("button Fire7")]
	public void OptionsControllerActsOnTheFocusAndLeaves(string leave)
	{
		Play.Load(9, ("PerformanceLevel", "Low"));
		Play.Run("axis Vertical3 1");
		while (GUI.GetNameOfFocusedControl() != "3") Play.Run("wait 0.03");
		Play.Run("axis Vertical3 0");
		Play.Run("button Fire1");
		// After the single Fire1 press, the quality is still Low and Metric reads "False".
		Assert.Equal(("Low", "False"), (PlayerPrefs.GetString("PerformanceLevel"), PlayerPrefs.GetString("Metric")));
		// A press held over two polls acts once.
		UnityPlayer.Buttons.Add("Fire1");
		Play.Wait(8 / 30f);
		UnityPlayer.Buttons.Clear();
		// Metric ends at "True". An action that fired on both polls would have flipped it back.
		Assert.Equal("True", PlayerPrefs.GetString("Metric"));
		Play.Run(leave);
		Assert.Equal(0, Application.loadedLevel);
	}

	[Fact]
	public void ChooserShowsTheRoutesEngineAndLoadsTheRoute()
	{
		// Route 2 shows Engine 45 by default. Its index is saved as 44, one less than the number
		// in the name, and loading continues into scene 2, the route itself.
		Play.Load(11, ("LevelRequested", 2));
		Assert.Equal(("Engine 45", "Engine 45 (placeholder description)"), (Play.Text("TrainName"), Play.Text("TrainDescription")));
		Assert.Equal(new[] { "Engine 45" }, UnityPlayer.Objects.Where(o => o.name.StartsWith("Engine ") && o.activeSelf).Select(o => o.name));
		Assert.Contains("Analytics SelectedEngine SelectedEngine=Engine 45", Play.Run("call TrainChooser LoadNextLevel"));
		Assert.Equal((44, 2), (PlayerPrefs.GetInt("SelectedEngine"), Application.loadedLevel));
	}

	[Theory]
	[InlineData(6, 48)]
	[InlineData(10, 12)]
	[InlineData(1, 42)]
	[InlineData(7, 43)]
	[InlineData(5, 50)]
	[InlineData(3, 17)]
	[InlineData(12, 11)]
	[InlineData(4, 9)]
	public void ChooserDefaultEngineByRoute(int route, int engine)
	{
		Play.Load(13, ("LevelRequested", route));
		Assert.Equal("Engine " + engine, Play.Text("TrainName"));
	}

	/// <summary>
	/// In the expected sequences, stepping skips whole blocks of numbers. From route 1's Engine 42,
	/// Prev jumps over 40 and over 32 to 37. Route 6 jumps from 13 to 19 and from 20 to 47. Both
	/// directions wrap: route 5 goes from 50 to 0, and route 6 goes from 48 back to 13.
	/// </summary>
	[Theory]
	[InlineData(1, "Prev Prev Prev Prev Prev Next Next Next Next", new[] { 41, 39, 38, 31, 30, 31, 38, 39, 41 })]
	[InlineData(5, "Next Prev Prev", new[] { 0, 50, 49 })]
	[InlineData(6, "Next Next Next Next Next", new[] { 13, 19, 20, 47, 48 })]
	[InlineData(6, "Prev Prev Prev Prev Prev", new[] { 47, 20, 19, 13, 48 })]
	public void ChooserStepsOverTheSkippedRanges(int route, string steps, int[] engines)
	{
		Play.Load(11, ("LevelRequested", route));
		Assert.Equal(engines.Select(i => "Engine " + i), steps.Split(' ').Select(step => { Play.Run("call TrainChooser " + step); return Play.Text("TrainName"); }));
	}

	[Fact]
	public void ChooserStepsOncePerPressOrPush()
	{
		Play.Load(11, ("LevelRequested", 2));
		// Fire6 steps forward and Fire5 steps back. Holding Vertical3 at 1 steps once, even after
		// 0.3 s. Returning it to 0 does nothing, and pushing it to -1 steps back once.
		foreach (var (input, engine) in new[] { ("button Fire6", 46), ("button Fire5", 45), ("axis Vertical3 1", 46), ("wait 0.3", 46), ("axis Vertical3 0", 46), ("axis Vertical3 -1", 45) })
		{
			Play.Run(input);
			Assert.Equal("Engine " + engine, Play.Text("TrainName"));
		}
	}

	/// <summary>
	/// As the test name says, the saved value is one less than the shown number, with wrapping or
	/// clamping at the edges: Engine 0 on route 5 is saved as 50, and Engine 38 on route 1 as 31.
	/// </summary>
	[Theory]
	[InlineData(5, "Next", 50)]
	[InlineData(1, "Prev Prev Prev", 31)]
	public void ChooserSavesOneLessWrappedAndClamped(int route, string steps, int saved)
	{
		Play.Load(11, ("LevelRequested", route));
		foreach (string step in steps.Split(' ')) Play.Run("call TrainChooser " + step);
		Play.Run("call TrainChooser LoadNextLevel");
		Assert.Equal((saved, route), (PlayerPrefs.GetInt("SelectedEngine"), Application.loadedLevel));
	}

	[Theory]
	[InlineData("key Escape")]
	[InlineData("button Fire7")]
	public void ChooserGoesBackToTheMenu(string leave)
	{
		Play.Load(13, ("LevelRequested", 2));
		Play.Run(leave);
		Assert.Equal(0, Application.loadedLevel);
	}

	/// <summary>
	/// 100 km is shown as 62 mi when Metric is "False": 100 × 0.621 rounds to 62. A missing Metric
	/// key shows kilometres.
	/// </summary>
	[Theory]
	[InlineData("True", "Distance:100 km")]
	[InlineData("False", "Distance:62 mi")]
	[InlineData(null, "Distance:100 km")]
	public void ScoreScreenShowsTheStoredRun(string metric, string distance)
	{
		// Pairs with a null value are filtered out, so that case stores no Metric key at all.
		Play.Load(14, new (string, object)[] { ("Score", 120), ("Crashes", 2), ("DistanceTraveled", 100), ("Metric", metric) }.Where(p => p.Item2 != null).ToArray());
		Assert.Equal(new[] { "Score:120", "Crashes:2", distance }, new[] { "Score", "Crashes", "Distance" }.Select(Play.Text));
		Assert.Equal(new[] { "Share" }, UnityPlayer.Drawn);
		Assert.EndsWith("Leaderboard LEADERBOARD_ID_PLACEHOLDER: 120\n", Play.Run("click Share"));
		Assert.True(GoogleGPGS.Instance().IsUserLoggedIn());
	}

	/// <summary>
	/// Share is expected only when ShowLeaderBoards is true and the stored Leaderboards value is
	/// "True". A missing key counts as off.
	/// </summary>
	[Theory]
	[InlineData(true, "False", false)]
	[InlineData(false, "True", false)]
	[InlineData(false, null, false)]
	[InlineData(true, "True", true)]
	public void ScoreScreenShareButtonNeedsBothSwitches(bool show, string stored, bool shown)
	{
		Play.Load(14, stored == null ? new (string, object)[0] : new[] { ("Leaderboards", (object)stored) });
		Play.Get<GoogleLeaderBoards>("GoogleLeaderBoards").ShowLeaderBoards = show;
		// This runs one frame so that the next repaint reflects the flag set above.
		Play.Run("wait 0");
		Assert.Equal(shown, UnityPlayer.Drawn.Contains("Share"));
	}
}
