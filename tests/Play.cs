using System.Linq;
using UnityEngine;
using Xunit;

// The engine stand-in's state is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Play
{
	// Loads a scene of the host with fresh prefs (and the given ones) and runs its first frame.
	public static void Load(int scene, params (string key, object value)[] prefs)
	{
		Host.Register();
		PlayerPrefs.DeleteAll();
		UnityPlayer.Axes.Clear();
		UnityPlayer.MousePosition = new Vector3();
		UnityPlayer.MouseDown = false;
		Screen.width = 1280;
		Screen.height = 720;
		LanguageManager.Instance.ChangeLanguage("en");
		TrainController.Score = 0;
		TrainController.GotPassengerScore = false;
		foreach (var (key, value) in prefs)
		{
			if (value is int i) PlayerPrefs.SetInt(key, i);
			else PlayerPrefs.SetString(key, (string)value);
		}
		UnityPlayer.Load(scene);
		UnityPlayer.Frame(Host.FrameTime);
	}

	// Runs frames for that long, at least one.
	public static void Wait(float seconds)
	{
		for (int i = 0; i < System.Math.Max(1, System.Math.Round(seconds / Host.FrameTime)); i++) UnityPlayer.Frame(Host.FrameTime);
	}

	public static T Get<T>(string name) => Host.Find(name).GetComponent<T>();

	public static string Text(string name) => Get<UnityEngine.UI.Text>(name).text;

	// Runs a host command and returns what it printed.
	public static string Run(string command)
	{
		var output = new System.IO.StringWriter();
		var console = System.Console.Out;
		System.Console.SetOut(output);
		try { Host.Run(command); } finally { System.Console.SetOut(console); }
		return output.ToString();
	}
}
