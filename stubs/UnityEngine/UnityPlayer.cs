// Stand-in for the Unity player (not rebuilt here), the host's side of the engine: the scene
// table, loading, the frame loop that calls the scripts as Unity does, the input state the host
// feeds, and the GUI controls drawn in the last frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class UnityPlayer
	{
		public static readonly Dictionary<int, (string name, Action build)> Scenes = new Dictionary<int, (string, Action)>();
		public static readonly List<GameObject> Objects = new List<GameObject>();

		public static readonly HashSet<KeyCode> KeysDown = new HashSet<KeyCode>();
		// The buttons held now, and those held in the last frame.
		public static readonly HashSet<string> Buttons = new HashSet<string>();
		internal static readonly HashSet<string> buttonsBefore = new HashSet<string>();
		public static readonly Dictionary<string, float> Axes = new Dictionary<string, float>();
		public static readonly List<Touch> Touches = new List<Touch>();
		public static Vector3 MousePosition;
		public static bool MouseDown;
		public static string[] JoystickNames = new string[0];
		public static string Clicked;

		public static List<string> Drawn = new List<string>();
		public static bool QuitRequested;

		internal static double now;
		internal static int level, frame;
		internal static int? levelRequested;
		static bool building;
		static List<string> drawing = new List<string>();
		internal static readonly List<(Object obj, double due)> destroys = new List<(Object, double)>();
		static readonly List<(MonoBehaviour owner, IEnumerator routine, double due, int frame)> routines =
			new List<(MonoBehaviour, IEnumerator, double, int)>();

		public static void Load(int index)
		{
			Action build = Scenes[index].build;
			foreach (var o in Objects.ToArray()) DestroyNow(o);
			routines.Clear();
			destroys.Clear();
			levelRequested = null;
			level = index;
			building = true;
			build();
			building = false;
			foreach (var o in Objects.ToArray()) Wake(o);
		}

		public static void Frame(float deltaTime)
		{
			frame++;
			now += deltaTime;
			Time.deltaTime = deltaTime;
			foreach (var b in Live())
			{
				if (!b.started && Alive(b))
				{
					b.started = true;
					Call(b, "Start");
				}
			}
			foreach (var b in Live()) Call(b, "Update");
			foreach (var r in routines.ToArray())
			{
				if (r.frame < frame && r.due <= now + 1e-6 && routines.Remove(r) && r.owner) Step(r.owner, r.routine);
			}
			// A click is an event pass of OnGUI before the repaint pass that is listed.
			for (int pass = Clicked != null ? 0 : 1; pass < 2; pass++)
			{
				drawing = new List<string>();
				foreach (var b in Live()) Call(b, "OnGUI");
				Clicked = null;
			}
			Drawn = drawing;
			foreach (var d in destroys.ToArray())
			{
				if (d.due <= now + 1e-6 && destroys.Remove(d)) DestroyNow(d.obj);
			}
			if (levelRequested is int next) Load(next);
			KeysDown.Clear();
			buttonsBefore.Clear();
			buttonsBefore.UnionWith(Buttons);
			Touches.Clear();
		}

		internal static bool Control(string label)
		{
			label = label.Trim();
			drawing.Add(label);
			return Clicked == label;
		}

		// Runs a coroutine up to its next yield: null waits a frame, WaitForSeconds game time.
		internal static void Step(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine.MoveNext())
			{
				routines.Add((owner, routine, now + ((routine.Current as WaitForSeconds)?.seconds ?? 0), frame));
			}
		}

		// Awake for each behaviour of an active object that has not had it, once the scene is built.
		internal static void Wake(GameObject o)
		{
			if (building || !o.activeInHierarchy) return;
			foreach (var b in o.components.OfType<MonoBehaviour>().ToArray())
			{
				if (!b.awoken)
				{
					b.awoken = true;
					Call(b, "Awake");
				}
			}
			foreach (var child in o.transform.children.ToArray()) Wake(child.gameObject);
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj is GameObject o)
			{
				foreach (var child in o.transform.children.ToArray()) DestroyNow(child.gameObject);
				o.transform.parent = null;
				foreach (var c in o.components) c.destroyed = true;
				Objects.Remove(o);
			}
			else if (obj is Component c)
			{
				c.gameObject.components.Remove(c);
			}
			obj.destroyed = true;
		}

		static bool Alive(MonoBehaviour b) => b && b.enabled && b.gameObject.activeInHierarchy;

		static IEnumerable<MonoBehaviour> Live() =>
			Objects.ToArray().SelectMany(o => o.components.OfType<MonoBehaviour>()).ToArray();

		// Unity calls these whether public or private; an exception is logged and the frame goes on.
		static void Call(MonoBehaviour b, string method)
		{
			if (!Alive(b) && method != "Awake") return;
			try
			{
				b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null)?.Invoke(b, null);
			}
			catch (TargetInvocationException e)
			{
				Console.WriteLine(e.InnerException);
			}
		}
	}
}
