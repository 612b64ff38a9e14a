using System.Linq;
using UnityEngine;
using Xunit;

public class RouteTests
{
	[Fact]
	public void GroundCameraFacesTheTrain()
	{
		Play.Load(4);
		Play.Wait(2);
		var camera = Host.Find("GroundCamera").transform;
		Vector3 toTrain = (Host.Find("Train").transform.position - camera.position).normalized;
		Assert.True(Vector3.Distance(camera.rotation * Vector3.forward, toTrain) < 0.001f);
	}

	[Fact]
	public void MeshMergerMakesOneSkinnedMeshOfTheBody()
	{
		Play.Load(4);
		var skinned = Play.Get<SkinnedMeshRenderer>("TrainBody");
		Assert.Equal(8, skinned.sharedMesh.vertices.Length);
		Assert.Equal(new[] { 0, 2, 1, 1, 2, 3, 4, 6, 5, 5, 6, 7 }, skinned.sharedMesh.triangles);
		Assert.Equal(new[] { "BodyPart0", "BodyPart1" }, skinned.bones.Select(b => b.name));
		Assert.Equal(1, skinned.sharedMesh.boneWeights[4].boneIndex0);
		Assert.False(Play.Get<MeshRenderer>("BodyPart0").enabled);
		Assert.False(Play.Get<MeshRenderer>("BodyPart1").enabled);
		Assert.Equal("Paint", skinned.material.name);
	}

	[Fact]
	public void OverlayCoversTheScreen()
	{
		Play.Load(4);
		Screen.width = 800;
		Screen.height = 600;
		UnityPlayer.Load(4);
		UnityPlayer.Frame(Host.FrameTime);
		Assert.Equal(new Rect(0, 0, 800, 600), Play.Get<GUITexture>("Overlay").pixelInset);
	}
}
