/*
 * Drives the route scenes (mostly scene 4) with timed frames and input, then checks what the scene
 * scripts did. It looks at passengers, the opposite train, the crane, the crossing, track culling,
 * the track mesh, camera look and mesh merging. Helpers look up components by object name and find
 * spawned copies by their "(Clone)" suffix. Timing rests on Play.Wait, which runs at least one
 * frame, so Wait(0) is a single frame.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class RouteTests
{
	static TrainController Train => Play.Get<TrainController>("Train");
	static SplineWalkerDistance Walker(string name) => Play.Get<SplineWalkerDistance>(name);
	static GameObject[] Clones(string name) => UnityPlayer.Objects.Where(o => o.name.EndsWith("(Clone)") && o.name.StartsWith(name)).ToArray();
	/// <summary>
	/// q and -q are the same rotation, so the absolute dot product is compared. A value above
	/// 0.9999 allows about 1.6 degrees of difference, since cos(0.81°) ≈ 0.9999.
	/// </summary>
	static void Turned(Quaternion e, string name)
	{
		Quaternion r = Host.Find(name).transform.rotation;
		Assert.True(Math.Abs(e.x * r.x + e.y * r.y + e.z * r.z + e.w * r.w) > 0.9999f, r.ToString());
	}

	static void StopAtStation()
	{
		// The tests treat 29 seconds from load as the point where the train reaches the station,
		// and stop it there.
		Play.Wait(29);
		Train.StopTrain();
	}

	[Fact]
	public void PassengersComeAtTheStationAndGo()
	{
		Play.Load(4);
		StopAtStation();
		while (Clones("Passenger").Length == 0) Play.Wait(0);
		var station = Play.Get<PassengerSpawn>("Station");
		Assert.True(station.PassengerSpawned > 0);
		var passenger = Clones("Passenger").Single();
		Assert.Equal(0.1f, passenger.transform.position.y, 3);
		Assert.Equal(0.8f, passenger.GetComponent<Rigidbody>().velocity.z, 3);
		Assert.True(Play.Get<Renderer>("DoorBlocker1").enabled);
		Assert.False(Host.Find("Door1").activeSelf);
		Play.Wait(1);
		// The passenger object is expected to have been destroyed within a second of spawning.
		Assert.False(passenger);
		Walker("Train").Speed = 10;
		Play.Wait(3);
		Assert.False(Play.Get<Renderer>("DoorBlocker1").enabled);
		Assert.True(Host.Find("Door1").activeSelf);
	}

	/// <summary>
	/// The expected height is 1 + below. On scene 1, for example, that is -0.3. Only engine 47 on
	/// scene 3 shrinks the passenger, to a scale of 0.66.
	/// </summary>
	[Theory]
	[InlineData(1, 0, -1.3f, 1)]
	[InlineData(2, 0, -1, 1)]
	[InlineData(3, 47, -1.3f, 0.66f)]
	[InlineData(5, 0, -1.3f, 1)]
	[InlineData(6, 0, -0.69f, 1)]
	[InlineData(7, 0, -1, 1)]
	[InlineData(8, 0, 0, 1)]
	[InlineData(10, 0, -0.9f, 1)]
	public void PassengersStandAtTheLevelsHeightAndEngineSize(int scene, int engine, float below, float scale)
	{
		Play.Load(scene, ("SelectedEngine", engine));
		Play.Get<PassengerSpawn>("Station").SpawnPassenger();
		var passenger = Clones("Passenger").Single();
		Assert.Equal(1 + below, passenger.transform.position.y, 3);
		Assert.Equal(scale, passenger.transform.localScale.x);
	}

	[Fact]
	public void PassengerScoreComesOnceAfterTheEleventh()
	{
		Play.Load(12);
		var station = Play.Get<PassengerSpawn>("Station");
		Train.Subway = true;
		// Ten passengers give no score. The eleventh and twelfth together add only 1.
		for (int i = 0; i < 10; i++) station.SpawnPassenger();
		Assert.Equal(0, TrainController.Score);
		Assert.Equal(0.46f, Clones("Passenger").Last().transform.position.y, 3);
		station.SpawnPassenger();
		station.SpawnPassenger();
		Assert.Equal(1, TrainController.Score);
	}

	[Fact]
	public void OppositeTrainBrakesAtTheStationOnceAndGoesOn()
	{
		Play.Load(4);
		// Within the first 10 seconds, the opposite train prints "Break!" and stops with its sound
		// playing. It is still stopped 57 seconds later, runs again at speed 10 two seconds after
		// that, and never brakes a second time.
		Assert.Contains("Break!", Play.Run("wait 10"));
		Assert.Equal(0, Walker("OppositeTrain").Speed);
		Assert.True(Play.Get<AudioSource>("OppositeTrain").isPlaying);
		Play.Wait(57);
		Assert.Equal(0, Walker("OppositeTrain").Speed);
		Play.Wait(2);
		Assert.Equal(10, Walker("OppositeTrain").Speed);
		Assert.DoesNotContain("Break!", Play.Run("wait 10"));
	}

	[Fact]
	public void CraneLoadsThreeCratesThenUnloadsThem()
	{
		Play.Load(4);
		Assert.False(Host.Find("CraneButton").activeSelf);
		Assert.True(Host.Find("ToggleTrackButton").activeSelf);
		StopAtStation();
		Play.Wait(0.1f);
		Assert.True(Host.Find("CraneButton").activeSelf);
		Assert.False(Host.Find("ToggleTrackButton").activeSelf);
		var crane = Play.Get<RailwayCrane>("Crane");
		// The expected counts follow this schedule. Swings 1 to 6 give a score of swing / 2 and
		// (swing + 1) / 2 crates. For swing 5, that is a score of 2 and 3 crates. After swing 6
		// the crate count stays at 3, and the score reaches 6 by swing 13.
		for (int swing = 1; swing <= 13; swing++)
		{
			crane.RotateCrane();
			Play.Wait(1.2f);
			Assert.Equal(swing <= 6 ? swing / 2 : 3 + (swing - 7) / 2, TrainController.Score);
			Assert.Equal(swing <= 6 ? (swing + 1) / 2 : 3, Clones("Crate").Length);
		}
		Assert.Equal((0, true), (crane.CrateCount, crane.Load));
		Assert.All(Clones("Crate"), crate => Assert.False(crate.GetComponent<Rigidbody>().isKinematic));
		for (int swing = 14; swing <= 15; swing++)
		{
			crane.RotateCrane();
			Play.Wait(1.2f);
		}
		// Swings 14 and 15 neither spawn nor remove crates, and the cargo hangs under the hook
		// again.
		Assert.Equal(3, Clones("Crate").Length);
		Assert.Equal(crane.craneHook.transform, crane.cargo.transform.parent);
	}

	[Fact]
	public void CraneSwingsByControllerOnlyWhileItsButtonShows()
	{
		Play.Load(4);
		var crane = Play.Get<RailwayCrane>("Crane");
		Play.Run("axis Horizontal3 1");
		Play.Wait(0.2f);
		// With CarIndex 5, the Horizontal3 push must not start the crane. After the index is set
		// to 30, it must.
		Train.CarIndex = 5;
		StopAtStation();
		Play.Wait(0.2f);
		Assert.False(crane.craneAction);
		Train.CarIndex = 30;
		Play.Wait(0.2f);
		Assert.True(crane.craneAction);
	}

	[Fact]
	public void CrossingArmGoesDownAndUpOncePerPass()
	{
		Play.Load(4);
		string approach = Play.Run("wait 4");
		Assert.False(Play.Get<AudioSource>("Crossing").isPlaying);
		string pass = Play.Run("wait 2");
		Assert.True(Play.Get<AudioSource>("Crossing").isPlaying);
		Assert.True(Play.Get<Animation>("CrossingArm").IsPlaying("RailCrossingDown"));
		pass += Play.Run("wait 14");
		Assert.False(Play.Get<AudioSource>("Crossing").isPlaying);
		Assert.True(Play.Get<Animation>("CrossingArm").IsPlaying("RailCrossingUp"));
		Assert.Equal("", approach);
		// The opposite train's "Break!/Start!" lines are removed, so only the crossing arm's two
		// plays are left, in order: down, then up.
		Assert.Equal("CrossingArm plays RailCrossingDown\nCrossingArm plays RailCrossingUp\n", pass.Replace("Break!\nStart!\n", ""));
	}

	[Theory]
	[InlineData(0, "")]
	[InlineData(100, "03")]
	[InlineData(200, "01")]
	[InlineData(400, "12")]
	[InlineData(600, "03")]
	public void TrackCullShowsTwoTracksByThePlaceOnTheLoop(float distance, string shown)
	{
		Play.Load(4);
		Walker("Train").Speed = 0;
		Walker("Train").Distance = distance;
		// All four renderers are turned off first, so any renderer enabled after the frame was
		// switched on by the cull. Each expected string lists the indices left on.
		foreach (int i in Enumerable.Range(0, 4)) Play.Get<Renderer>("Track" + i).enabled = false;
		Play.Wait(0);
		Assert.Equal(shown, string.Concat(Enumerable.Range(0, 4).Where(i => Play.Get<Renderer>("Track" + i).enabled)));
	}

	[Fact]
	public void TrackControlToolbarSetsTagsAndClampingFollowsTheSpline()
	{
		Play.Load(4);
		Assert.Equal(new[] { "Follow Track:", "Main", "Upper", "Lower" }, UnityPlayer.Drawn);
		var walkers = Play.Get<TrackControl>("TrackControl").Walkers;
		foreach (var (click, tag) in new[] { ("Upper", "UpperTrack"), ("Lower", "LowerTrack"), ("Main", "MainTrack") })
		{
			Play.Run("click " + click);
			Assert.All(walkers, w => Assert.Equal(tag, w.AdditionalTags));
		}
		// Clamping is Loop while the spline is closed and becomes Clamp one frame after it is
		// opened.
		Assert.All(walkers, w => Assert.Equal(CurvyClamping.Loop, w.Clamping));
		Play.Get<CurvySpline>("Spline").Closed = false;
		Play.Wait(0);
		Assert.All(walkers, w => Assert.Equal(CurvyClamping.Clamp, w.Clamping));
	}

	[Fact]
	public void TrackMeshIsRebuiltOnlyWhenTheWidthChanges()
	{
		Play.Load(4, ("SelectedEngine", 1));
		var filter = Play.Get<MeshFilter>("TrackMesh");
		var mesh = filter.mesh;
		// Engine 1 builds the track with rails 1 unit apart. Engine 3 keeps the same mesh
		// instance, while engine 2 rebuilds it 1.435 apart.
		Assert.Equal(1, Vector3.Distance(mesh.vertices[0], mesh.vertices[1]), 3);
		Train.SelectedEngine = 3;
		Play.Wait(0);
		Assert.Same(mesh, filter.mesh);
		Train.SelectedEngine = 2;
		Play.Wait(0);
		Assert.Equal(1.435f, Vector3.Distance(filter.mesh.vertices[2], filter.mesh.vertices[3]), 3);
	}

	[Fact]
	public void MouseLookTurnsAndClamps()
	{
		Play.Load(4);
		Play.Run("mouse 640 360");
		Play.Run("axis Mouse Y 1");
		Play.Run("axis Mouse X 1");
		Play.Wait(0.1f);
		// After 0.1 s with both mouse axes at 1, the camera is expected to have turned 60 degrees
		// of yaw and 60 degrees of pitch. After a further 22/30 s with Mouse Y at 0, the yaw reads
		// 45 and the pitch stays at 60.
		Turned(Quaternion.AngleAxis(60, Vector3.up) * Quaternion.AngleAxis(60, Vector3.left), "Camera");
		Play.Run("axis Mouse Y 0");
		Play.Wait(22 / 30f);
		Turned(Quaternion.AngleAxis(45, Vector3.up) * Quaternion.AngleAxis(60, Vector3.left), "Camera");
	}

	[Theory]
	[InlineData("mouse 110 360", 0)]
	[InlineData("mouse 1270 360", 0)]
	[InlineData("mouse 640 10", 0)]
	[InlineData("mouse 640 700", 0)]
	[InlineData("mouse 640 360 down", 0)]
	[InlineData("touch 10 0", -10)]
	[InlineData("joystick", 45)]
	public void MouseLookInputsAndBands(string input, float yaw)
	{
		Play.Load(4);
		Play.Run("mouse 640 360");
		Play.Run("axis Horizontal 1");
		UnityPlayer.JoystickNames = input == "joystick" ? new[] { "Pad" } : new string[0];
		Play.Run(input == "joystick" ? "wait 0.1" : input);
		// JoystickNames is static, so it is emptied again before the assert.
		UnityPlayer.JoystickNames = new string[0];
		Turned(Quaternion.AngleAxis(yaw, Vector3.up), "Camera");
	}

	[Fact]
	public void GroundCameraFacesTheTrain()
	{
		Play.Load(4);
		Play.Wait(2);
		var camera = Host.Find("GroundCamera").transform;
		Vector3 toTrain = (Host.Find("Train").transform.position - camera.position).normalized;
		// The camera's forward direction must point at the train to within 0.001.
		Assert.True(Vector3.Distance(camera.rotation * Vector3.forward, toTrain) < 0.001f);
	}

	[Fact]
	public void MeshMergerMakesOneSkinnedMeshOfTheBody()
	{
		Play.Load(4);
		var skinned = Play.Get<SkinnedMeshRenderer>("TrainBody");
		Assert.Equal(8, skinned.sharedMesh.vertices.Length);
		// The second part's triangles reuse the first part's pattern, offset by its 4 vertices.
		// Weights from vertex 4 onward point to bone 1.
		Assert.Equal(new[] { 0, 2, 1, 1, 2, 3, 4, 6, 5, 5, 6, 7 }, skinned.sharedMesh.triangles);
		Assert.Equal(new[] { "BodyPart0", "BodyPart1" }, skinned.bones.Select(b => b.name));
		Assert.Equal(1, skinned.sharedMesh.boneWeights[4].boneIndex0);
		Assert.False(Play.Get<MeshRenderer>("BodyPart0").enabled);
		Assert.False(Play.Get<MeshRenderer>("BodyPart1").enabled);
		Assert.Equal("Paint", skinned.material.name);
		// An object with a mesh of its own is merged too.
		var shell = new GameObject("Shell");
		shell.AddComponent<MeshFilter>().mesh = new Mesh { vertices = new Vector3[3], triangles = new[] { 0, 1, 2 } };
		shell.AddComponent<MeshRenderer>().material = new Material { name = "Shell" };
		shell.AddComponent<MeshMerger>().meshFilters = new MeshFilter[0];
		// One frame lets the player call Start on the new behaviour, which merges the shell's own
		// mesh.
		Play.Wait(0);
		Assert.Equal(("Shell", 3), (shell.GetComponent<Renderer>().material.name, shell.GetComponent<SkinnedMeshRenderer>().sharedMesh.vertices.Length));
	}

	[Fact]
	public void OverlayCoversTheScreen()
	{
		Play.Load(0);
		// The screen size changes before scene 4 loads, and the overlay's inset must match
		// 800x600.
		Play.Run("screen 800 600");
		Play.Run("load 4");
		Assert.Equal(new Rect(0, 0, 800, 600), Play.Get<GUITexture>("Overlay").pixelInset);
	}
}
