// Stand-in for the Unity engine (not rebuilt here): time, screen, input, player prefs,
// application, settings and the immediate-mode GUI, answered from the host's state in UnityPlayer.
// No drawing: each GUI control drawn is listed by its label.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float time => (float)UnityPlayer.now;
	}

	public static class Screen
	{
		/// <summary>
		/// Settable fields here, which the host's screen command writes; Unity's Screen.width and
		/// Screen.height are read-only.
		/// </summary>
		public static int width = 1280;
		public static int height = 720;
	}

	public static class Input
	{
		public static Vector3 mousePosition => UnityPlayer.MousePosition;
		public static int touchCount => UnityPlayer.Touches.Count;
		public static Touch GetTouch(int index) => UnityPlayer.Touches[index];
		public static bool GetKeyDown(KeyCode key) => UnityPlayer.KeysDown.Contains(key);
		public static float GetAxis(string axisName) => UnityPlayer.Axes.TryGetValue(axisName, out float v) ? v : 0;
		public static bool GetButton(string buttonName) => UnityPlayer.Buttons.Contains(buttonName);

		// Down in the first frame of a hold only.
		public static bool GetButtonDown(string buttonName) => GetButton(buttonName) && !UnityPlayer.buttonsBefore.Contains(buttonName);
		/// <summary>
		/// Only button 0 can read as held in this stub; Unity also reports buttons 1 and 2, the
		/// right and middle buttons.
		/// </summary>
		public static bool GetMouseButton(int button) => button == 0 && UnityPlayer.MouseDown;
		public static string[] GetJoystickNames() => UnityPlayer.JoystickNames;
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, object> prefs;
		static string FilePath => Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");

		// Read on first use: one "int Key=Value" or "string Key=Value" a line.
		static Dictionary<string, object> Prefs
		{
			get
			{
				if (prefs != null) return prefs;
				prefs = new Dictionary<string, object>();
				if (File.Exists(FilePath))
				{
					foreach (string line in File.ReadAllLines(FilePath))
					{
						string[] typeAndRest = line.Split(' ', 2), keyAndValue = typeAndRest[1].Split('=', 2);
						prefs[keyAndValue[0]] = typeAndRest[0] == "int" ? int.Parse(keyAndValue[1]) : (object)keyAndValue[1];
					}
				}
				return prefs;
			}
		}

		public static string GetString(string key) => Prefs.TryGetValue(key, out object v) && v is string s ? s : "";
		public static int GetInt(string key) => Prefs.TryGetValue(key, out object v) && v is int i ? i : 0;
		public static bool HasKey(string key) => Prefs.ContainsKey(key);
		public static void SetString(string key, string value) => Prefs[key] = value;
		public static void SetInt(string key, int value) => Prefs[key] = value;
		public static void DeleteAll() => Prefs.Clear();
		public static void Save() =>
			File.WriteAllLines(FilePath, Prefs.Select(p => (p.Value is int ? "int " : "string ") + p.Key + "=" + p.Value));
	}

	public static class Application
	{
		public static int loadedLevel => UnityPlayer.level;
		public static string loadedLevelName => UnityPlayer.Scenes[UnityPlayer.level].name;
		public static void LoadLevel(int index) => UnityPlayer.levelRequested = index;
		public static void Quit() => UnityPlayer.QuitRequested = true;
		// No browser here: the address is printed.
		public static void OpenURL(string url) => Console.WriteLine("OpenURL " + url);
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
	}

	public static class QualitySettings
	{
		static int level;
		public static void SetQualityLevel(int index, bool applyExpensiveChanges = true) => level = index;
		public static int GetQualityLevel() => level;
	}

	public static class SystemInfo
	{
		/// <summary>
		/// Reports the memory the .NET garbage collector may use, in MB, not the device's RAM as
		/// Unity does.
		/// </summary>
		public static int systemMemorySize => (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes >> 20);
	}

	public static class Resources
	{
		// No assets are loaded, so none is unused.
		public static void UnloadUnusedAssets() { }
	}

	public class GUIStyle
	{
		public int fontSize;
		public TextAnchor alignment;
		public bool stretchWidth;
	}

	public class GUISkin : Object
	{
		public GUIStyle button = new GUIStyle(), box = new GUIStyle(), textArea = new GUIStyle();
	}

	public static class GUI
	{
		static string focused = "";
		public static GUISkin skin = new GUISkin();

		public static bool Button(Rect position, string text) => UnityPlayer.Control(text);
		public static bool Button(Rect position, Texture image) => UnityPlayer.Control(image ? image.name : "");
		public static bool Button(Rect position, Texture image, GUIStyle style) => Button(position, image);
		/// <summary>
		/// Ignores the name, so focus here is only what FocusControl last set; in Unity this names
		/// the next control drawn.
		/// </summary>
		public static void SetNextControlName(string name) { }
		public static void FocusControl(string name) => focused = name;
		public static string GetNameOfFocusedControl() => focused;
	}

	public static class GUILayout
	{
		public static void BeginHorizontal() { }
		public static void EndHorizontal() { }
		public static void Label(string text) => UnityPlayer.Control(text);

		public static int Toolbar(int selected, string[] texts)
		{
			for (int i = 0; i < texts.Length; i++)
			{
				if (UnityPlayer.Control(texts[i])) selected = i;
			}
			return selected;
		}
	}
}

namespace UnityEngine.UI
{
	public class Text : MonoBehaviour
	{
		public string text;
	}

	public class Image : MonoBehaviour
	{
		public Sprite sprite;
	}
}

namespace UnityEngine.Analytics
{
	public static class Analytics
	{
		// No analytics service here: the event is printed.
		public static void CustomEvent(string customEventName, IDictionary<string, object> eventData) =>
			Console.WriteLine("Analytics " + customEventName + " " + string.Join(", ", eventData.Select(p => p.Key + "=" + p.Value)));
	}
}
