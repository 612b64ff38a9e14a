// The host: plays the Unity player's part. It builds the game's scenes as the editor would have
// saved them (placeholder art and data), then reads one command a line and runs frames of 1/30 s.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Fills UnityPlayer.Scenes with builder methods by build index. Main loads scene 0 and passes each
/// input line to Run, which sets input state and steps frames. After each command it prints the
/// visible texts, the drawn GUI labels and the focused control.
/// </summary>
public static class Host
{
	/// <summary>
	/// A wait of 1 s is 30 frames.
	/// </summary>
	public const float FrameTime = 1 / 30f;
	/// <summary>
	/// LevelBackgrounds gets one sprite per entry, in this order.
	/// </summary>
	static readonly string[] MenuRoutes = { "SouthernEngland", "MountainPass", "CountryLoop", "India", "Subway", "PortOfCall", "Metropolis", "Airport", "Desert", "Kids" };

	public static void Register()
	{
		UnityPlayer.Scenes[0] = ("Menu", BuildMenu);
		UnityPlayer.Scenes[9] = ("Options", BuildOptions);
		UnityPlayer.Scenes[11] = ("TrainChooser", BuildChooser);
		UnityPlayer.Scenes[13] = ("TrainChooser2", BuildChooser);
		UnityPlayer.Scenes[14] = ("Score", BuildScore);
		// The array index is the scene index, so routes[12] becomes scene 12. The nulls at 9 and
		// 11 keep the Options and TrainChooser slots set above, and every route scene gets the
		// same BuildRoute layout.
		string[] routes = { null, "Desert", "MountainTrail", "Metro", "FarmLand", "City", "Subway", "AirportRun", "KidsScene", null, "EnglishCountry", null, "India" };
		for (int i = 1; i < routes.Length; i++)
		{
			if (routes[i] != null) UnityPlayer.Scenes[i] = (routes[i], BuildRoute);
		}
	}

	/// <summary>
	/// The stub's parent setter does not move the object, so the position given here is a world
	/// position.
	/// </summary>
	static GameObject Make(string name, Vector3 position = default, Transform parent = null, string tag = "Untagged")
	{
		var o = new GameObject(name) { tag = tag };
		o.transform.position = position;
		o.transform.parent = parent;
		return o;
	}

	static T Add<T>(string name, Vector3 position = default, Transform parent = null, string tag = "Untagged") where T : Component =>
		Make(name, position, parent, tag).AddComponent<T>();

	// A prefab: kept inactive, copied by Instantiate.
	static GameObject Prefab(string name, string tag = "Untagged")
	{
		var o = Make(name, default, null, tag);
		// Inactive, so tag searches skip the template itself; each Instantiate copy starts active.
		o.SetActive(false);
		// Instantiate copies every component but Transform, so each copy gets a Rigidbody too.
		o.AddComponent<Rigidbody>();
		return o;
	}

	static void BuildMenu()
	{
		var menu = Add<Menu3D>("Menu", new Vector3(0, 1, -10));
		menu.gameObject.AddComponent<AudioSource>();
		menu.CustomSkin = new GUISkin();
		menu.Whislte = new AudioClip { name = "Whistle" };
		menu.TwitterButton = new Texture { name = "Twitter" };
		menu.MoreGamesButton = new Texture { name = "MoreGames" };
		menu.LoadingBackground = Make("LoadingBackground");
		menu.LoadingBackground.SetActive(false);
		menu.LevelBackgrounds = MenuRoutes.Select(route => new Sprite { name = route }).ToArray();
		menu.CurrentBackground = Add<Image>("Background");
		menu.SceneName = Add<Text>("SceneName");
		menu.OptionName = Add<Text>("OptionName");
		menu.StartName = Add<Text>("StartName");
		menu.CameraTarget = Make("CameraTarget");
	}

	static void BuildOptions()
	{
		var options = Add<Options>("Options");
		options.CustomSkin = new GUISkin();
		options.CameraTarget = Make("CameraTarget", new Vector3(0, 0, 10));
	}

	static TrainInfo BuildTrainInfo()
	{
		var info = Add<TrainInfo>("TrainInfo", new Vector3(0, 0, 10));
		// One entry per engine made in BuildChooser. Even indices get a 1.435 track width and odd
		// ones 1, so index 30 reads 1.435.
		info.TrainInformation = Enumerable.Range(0, 51).Select(i => new TrainDetails
		{
			TrackWidth = i % 2 == 0 ? 1.435f : 1f,
			Description = "Engine " + i + " (placeholder description)"
		}).ToArray();
		return info;
	}

	static void BuildChooser()
	{
		var chooser = Add<TrainChooser>("TrainChooser");
		// Same count as TrainInformation, so every engine index from 0 to 50 has details.
		chooser.Engines = new GameObject[51];
		for (int i = 0; i < chooser.Engines.Length; i++)
		{
			var engine = Add<EngineInfo>("Engine " + i);
			engine.EngineName = "Engine " + i;
			chooser.Engines[i] = engine.gameObject;
		}
		chooser.TrainNameText = Add<Text>("TrainName");
		chooser.TrainDescriptionText = Add<Text>("TrainDescription");
		var loading = Add<Text>("LoadingObjects");
		loading.text = "Loading...";
		chooser.LoadingObjects = loading.gameObject;
		chooser.TrainInformation = BuildTrainInfo();
	}

	static void BuildScore()
	{
		var board = Add<GoogleLeaderBoards>("GoogleLeaderBoards");
		board.ShareButton = new Texture { name = "Share" };
		board.ShareGUISkin = new GUISkin();
		board.ShowLeaderBoards = true;
		board.LoadingText = Make("LoadingText");
		board.LoadingBackground = Make("LoadingBackground");
		board.LoadingText.SetActive(false);
		board.LoadingBackground.SetActive(false);
		board.ScoreText = Add<Text>("Score");
		board.CrashesText = Add<Text>("Crashes");
		board.DistanceText = Add<Text>("Distance");
	}

	/// <summary>
	/// A 1 m square in the XY plane facing -Z, split into two triangles along the diagonal between
	/// vertices 1 and 2.
	/// </summary>
	static Mesh Quad(string name) => new Mesh
	{
		name = name,
		vertices = new[] { new Vector3(0, 0, 0), new Vector3(1, 0, 0), new Vector3(0, 1, 0), new Vector3(1, 1, 0) },
		normals = Enumerable.Repeat(-Vector3.forward, 4).ToArray(),
		uv = new[] { new Vector2(0, 0), new Vector2(1, 0), new Vector2(0, 1), new Vector2(1, 1) },
		triangles = new[] { 0, 2, 1, 1, 2, 3 }
	};

	// A route: a closed square loop of 200 m sides; the train starts at 0 m, the crossing stands
	// beside the track at 100 m, the opposite train starts at 200 m and the station is at 300 m.
	static void BuildRoute()
	{
		var spline = Add<CurvySpline>("Spline");
		// Closed, so the first point repeats at the end and the loop is 4 x 200 = 800 m long;
		// walkers wrap distances past 800 back to 0.
		spline.Closed = true;
		foreach (var corner in new[] { new Vector3(0, 0, 0), new Vector3(200, 0, 0), new Vector3(200, 0, 200), new Vector3(0, 0, 200) })
		{
			// Points are read in child order, so travel goes along +X first, then +Z.
			Make("ControlPoint", corner, spline.transform);
		}

		var engine = Add<TrainController>("Train", default, null, "Player");
		var train = engine.gameObject;
		var walker = train.AddComponent<SplineWalkerDistance>();
		walker.Spline = spline;
		// At 10 m/s the train reaches the crossing at 100 m after 10 s, which is 300 frames.
		walker.Speed = 10;
		engine.TrainInformation = BuildTrainInfo();
		engine.CarIndex = 30;
		train.AddComponent<AudioSource>();
		var cull = train.AddComponent<TrackCull>();
		cull.SplineCurvy = walker;
		cull.Tracks = Enumerable.Range(0, 4).Select(i => Add<MeshRenderer>("Track" + i).transform).ToArray();
		var body = Add<MeshMerger>("TrainBody", default, train.transform);
		body.meshFilters = new MeshFilter[0];
		for (int i = 0; i < 2; i++)
		{
			var part = Add<MeshFilter>("BodyPart" + i, new Vector3(0, 0, 4 * i), body.transform);
			part.mesh = Quad("BodyPart" + i);
			part.gameObject.AddComponent<MeshRenderer>().material = new Material { name = "Paint" };
		}

		var crossing = Add<RailCrossing>("Crossing", new Vector3(100, 0, 5));
		crossing.gameObject.AddComponent<AudioSource>();
		crossing.Arm = Add<Animation>("CrossingArm", new Vector3(100, 1, 5), crossing.transform).gameObject;

		// The track passes 5.1 m from the station at 300 m along. With StationDistance 20,
		// SpawnPassenger is true from about 280.7 m to 319.3 m, since sqrt(25 + 1 + 19.34²) ≈ 20.
		var station = Add<PassengerSpawn>("Station", new Vector3(205, 1, 100), null, "Station");
		station.Engine = engine;
		station.minWait = 1;
		station.maxWait = 5;
		station.PassengerPrefab = Prefab("Passenger");
		station.Passenger2Prefab = Prefab("Passenger2");
		station.Passenger3Prefab = Prefab("Passenger3");
		foreach (var prefab in new[] { station.PassengerPrefab, station.Passenger2Prefab, station.Passenger3Prefab })
		{
			// Added to the templates, so every Instantiate copy carries one.
			prefab.AddComponent<PassengerDeSpawn>();
		}
		station.Doors = new[] { Make("Door0", new Vector3(203, 1, 95)).transform, Make("Door1", new Vector3(203, 1, 105)).transform };
		for (int i = 0; i < 2; i++)
		{
			Add<MeshRenderer>("DoorBlocker" + i, new Vector3(203, 1, 95 + 10 * i), null, "DoorBlocker").enabled = false;
		}

		// The hook hangs over the train at rot 0 and over the yard beside the track at rotMaxCrane.
		var crane = Add<RailwayCrane>("Crane", new Vector3(206, 0, 90));
		// The hook hangs under the arm, which hangs under the crane, so a Rotate on either swings
		// what hangs below it. The hook at x = 200 is over the track.
		crane.crane = Make("CraneArm", new Vector3(206, 6, 90), crane.transform);
		crane.craneHook = Make("CraneHook", new Vector3(200, 6, 90), crane.crane.transform);
		// A child of the train, so it rides along with it.
		crane.craneContainer = Make("Container", new Vector3(0, 1, 8), train.transform);
		crane.cargoPrefab = Prefab("Crate", "trainCargo");
		crane.rotMaxCrane = 90;
		crane.rotSpeedCrane = 90;
		crane.Engine = engine;
		crane.ToggleTrackButton = Make("ToggleTrackButton");
		crane.CraneButton = Make("CraneButton");
		crane.CraneButton.SetActive(false);

		var control = Add<TrackControl>("TrackControl");
		control.Walkers = Enumerable.Range(0, 2).Select(i => Add<SplineWalkerCon>("Walker" + i)).ToArray();
		foreach (var each in control.Walkers) each.Spline = spline;

		var track = Add<SplinePathMeshBuilder>("TrackMesh");
		track.Spline = spline;
		// SplinePathMeshBuilder.Refresh writes its strip into this object's MeshFilter, so the
		// filter must exist first.
		track.gameObject.AddComponent<MeshFilter>();
		track.gameObject.AddComponent<MeshRenderer>();
		track.gameObject.AddComponent<TrackManager>();

		var opposite = Add<SplineWalkerDistance>("OppositeTrain", new Vector3(200, 0, 0));
		opposite.Spline = spline;
		opposite.Speed = 10;
		// 200 m along the loop is the corner (200, 0, 0), which matches its start position.
		opposite.Distance = 200;
		// TrainController reads its walker with GetComponent, so both must sit on this one
		// GameObject.
		opposite.gameObject.AddComponent<TrainController>();
		opposite.gameObject.AddComponent<AudioSource>();
		opposite.gameObject.AddComponent<OppositeTrainController>();

		Add<MouseLook>("Camera", new Vector3(0, 20, -30));
		Add<GroundCamera>("GroundCamera", new Vector3(0, 2, -10), train.transform).target = train.transform;
		Add<GUITexture>("Overlay").gameObject.AddComponent<ResizeTexture>();
	}

	// The active object of that name, else an inactive one.
	public static GameObject Find(string name) =>
		UnityPlayer.Objects.Where(o => o.name == name).OrderBy(o => !o.activeInHierarchy).FirstOrDefault()
		?? throw new ArgumentException("no object " + name);

	/// <summary>
	/// Skips members declared by Object and Component. Static fields are read with a null target,
	/// and indexers are left out.
	/// </summary>
	static IEnumerable<(string name, object value)> Members(object o)
	{
		foreach (var m in o.GetType().GetMembers(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static))
		{
			if (m.DeclaringType == typeof(UnityEngine.Object) || m.DeclaringType == typeof(Component)) continue;
			if (m is FieldInfo f) yield return (m.Name, f.GetValue(f.IsStatic ? null : o));
			if (m is PropertyInfo p && p.CanRead && p.GetIndexParameters().Length == 0) yield return (m.Name, p.GetValue(o));
		}
	}

	/// <summary>
	/// The string case must stay above IEnumerable, or text would print as a list of chars. deep
	/// holds only at the top, so a mesh shows its members but nested meshes show only their names.
	/// A destroyed object prints null through its bool conversion.
	/// </summary>
	static string Format(object value, bool deep = true) => value switch
	{
		null => "null",
		string s => s,
		Mesh mesh when deep => mesh.name + " { " + string.Join("; ", Members(mesh).Select(m => m.name + " = " + Format(m.value, false))) + " }",
		UnityEngine.Object o => o ? o.name : "null",
		// Finer than Unity's one decimal, so that small turns and scales can be read.
		Vector3 v => string.Format(CultureInfo.InvariantCulture, "({0:0.###}, {1:0.###}, {2:0.###})", v.x, v.y, v.z),
		Quaternion q => string.Format(CultureInfo.InvariantCulture, "({0:0.###}, {1:0.###}, {2:0.###}, {3:0.###})", q.x, q.y, q.z, q.w),
		IEnumerable list => "[" + string.Join(", ", list.Cast<object>().Select(item => Format(item, false))) + "]",
		_ => Convert.ToString(value, CultureInfo.InvariantCulture)
	};

	static void Show(GameObject o)
	{
		Console.WriteLine(o.name + ": active " + o.activeInHierarchy + ", position " + Format(o.transform.position) + ", rotation " + Format(o.transform.rotation));
		// Keeps only o's own components. An inactive object yields none, so only its header line
		// prints.
		foreach (var c in o.GetComponentsInChildren(typeof(Component)).Where(c => c.gameObject == o))
		{
			Console.WriteLine("  " + c.GetType().Name + ": " + string.Join("; ", Members(c).Select(m => m.name + " = " + Format(m.value))));
		}
	}

	static void PrintScreen()
	{
		Console.WriteLine("scene " + Application.loadedLevel + " " + Application.loadedLevelName);
		foreach (var o in UnityPlayer.Objects.Where(o => o.activeInHierarchy && o.GetComponent<Text>() != null))
		{
			Console.WriteLine("text " + o.name + ": " + o.GetComponent<Text>().text);
		}
		Console.WriteLine("gui " + string.Join(" | ", UnityPlayer.Drawn));
		Console.WriteLine("focus " + GUI.GetNameOfFocusedControl());
	}

	static float Number(string s) => float.Parse(s, CultureInfo.InvariantCulture);

	// Runs one command: sets the input it names, then runs its frames.
	public static void Run(string line)
	{
		// Main skips blank lines, so w[0] always exists.
		string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		string rest = string.Join(" ", w.Skip(1));
		int frames = 1;
		switch (w[0])
		{
			// Always at least one frame: 0.5 gives 15 frames, and 0.01 rounds to 0, so it runs 1.
			case "wait": frames = Math.Max(1, (int)Math.Round(Number(w[1]) / FrameTime)); break;
			case "key": UnityPlayer.KeysDown.Add(Enum.Parse<KeyCode>(w[1])); break;
			case "button":
				// A normal press: held for 0.2 s, then let go for 0.2 s.
				UnityPlayer.Buttons.Add(rest);
				// Buttons are cleared before frame 6, so frames 0 to 5 hold the button and frames
				// 6 to 11 release it.
				frames = 12;
				break;
			// Every word but the last names the axis, as in axis Mouse X 0.5.
			case "axis": UnityPlayer.Axes[string.Join(" ", w[1..^1])] = Number(w[^1]); break;
			case "mouse":
				UnityPlayer.MousePosition = new Vector3(Number(w[1]), Number(w[2]), 0);
				UnityPlayer.MouseDown = w.Length > 3 && w[3] == "down";
				break;
			case "touch": UnityPlayer.Touches.Add(new Touch { phase = TouchPhase.Moved, deltaPosition = new Vector2(Number(w[1]), Number(w[2])) }); break;
			case "click": UnityPlayer.Clicked = rest; break;
			case "call":
				// Every word but the last names the object. The first MonoBehaviour on it or its
				// active children with that public parameterless method is used; if none has it,
				// First throws.
				var target = Find(string.Join(" ", w[1..^1])).GetComponentsInChildren(typeof(MonoBehaviour))
					.Select(c => (c, method: c.GetType().GetMethod(w[^1], Type.EmptyTypes))).First(t => t.method != null);
				target.method.Invoke(target.c, null);
				break;
			case "load": UnityPlayer.Load(int.Parse(w[1])); break;
			case "screen": Screen.width = int.Parse(w[1]); Screen.height = int.Parse(w[2]); break;
			case "pref":
				// A whole number is stored as an int. Anything else is stored as a string of all
				// the remaining words, as in pref Name Big Engine.
				if (int.TryParse(w[2], out int number)) PlayerPrefs.SetInt(w[1], number);
				else PlayerPrefs.SetString(w[1], string.Join(" ", w.Skip(2)));
				break;
			case "prefs":
				// Saved first, so the file shows the values set in this session.
				PlayerPrefs.Save();
				foreach (string pref in File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt"))) Console.WriteLine(pref);
				break;
			case "list":
				foreach (var o in UnityPlayer.Objects.Where(o => o.activeInHierarchy)) Console.WriteLine(o.name + " " + Format(o.transform.position));
				break;
			case "show": Show(Find(rest)); break;
			default: throw new ArgumentException("unknown command " + w[0]);
		}
		int level = Application.loadedLevel;
		// Stops early once the game asks to quit.
		for (int i = 0; i < frames && !UnityPlayer.QuitRequested; i++)
		{
			if (w[0] == "button" && i == frames / 2) UnityPlayer.Buttons.Clear();
			UnityPlayer.Frame(FrameTime);
		}
		// Clears a button left held when a quit cut the loop short.
		UnityPlayer.Buttons.Clear();
		// A scene loaded at the end of the last frame starts in the next one, as the player sees it.
		if (Application.loadedLevel != level) UnityPlayer.Frame(FrameTime);
	}

	public static void Main()
	{
		Register();
		UnityPlayer.Load(0);
		// One frame runs so that scene 0 has started before the first print.
		UnityPlayer.Frame(FrameTime);
		PrintScreen();
		string line;
		while (!UnityPlayer.QuitRequested && (line = Console.ReadLine()) != null && line.Trim() != "quit")
		{
			if (line.Trim() == "") continue;
			Console.WriteLine("> " + line.Trim());
			try
			{
				Run(line);
			}
			catch (Exception e)
			{
				// A method invoked by call reports its failure wrapped by reflection; the inner
				// exception carries the real message.
				Console.WriteLine("error: " + (e.InnerException ?? e).Message);
			}
			PrintScreen();
		}
		// Saved on exit, so prefs set during the run persist.
		PlayerPrefs.Save();
	}
}
