// Stand-in for the Curvy splines plug-in (not available here): a spline is a polyline through
// its child transforms; walkers move along it by distance and the path mesh builder lays a flat
// strip along it. Only the members the game's scripts call.
using UnityEngine;

public enum CurvyClamping { Clamp, Loop }

public class CurvySpline : MonoBehaviour
{
	public bool Closed;

	// The control points in order, the first one again at the end when the spline is closed.
	internal Vector3[] Points()
	{
		var points = new Vector3[transform.children.Count + (Closed ? 1 : 0)];
		for (int i = 0; i < points.Length; i++) points[i] = transform.children[i % transform.children.Count].position;
		return points;
	}

	public float Length
	{
		get
		{
			Vector3[] p = Points();
			float length = 0;
			for (int i = 1; i < p.Length; i++) length += Vector3.Distance(p[i - 1], p[i]);
			return length;
		}
	}

	public float DistanceToTF(float distance) => Length > 0 ? Mathf.Clamp(distance / Length, 0, 1) : 0;

	public Vector3 InterpolateByDistance(float distance)
	{
		Vector3[] p = Points();
		for (int i = 1; i < p.Length; i++)
		{
			float segment = Vector3.Distance(p[i - 1], p[i]);
			if (distance <= segment) return p[i - 1] + (p[i] - p[i - 1]) * (segment > 0 ? distance / segment : 0);
			distance -= segment;
		}
		return p[p.Length - 1];
	}
}

public class SplineWalkerDistance : MonoBehaviour
{
	public CurvySpline Spline;
	public float Speed;
	public float Distance;

	void Update()
	{
		float length = Spline.Length;
		Distance += Speed * Time.deltaTime;
		Distance = Spline.Closed && length > 0 ? (Distance % length + length) % length : Mathf.Clamp(Distance, 0, length);
		transform.position = Spline.InterpolateByDistance(Distance);
	}
}

public class SplineWalkerCon : MonoBehaviour
{
	public CurvySpline Spline;
	public CurvyClamping Clamping;
	public string AdditionalTags;
}

public class SplinePathMeshBuilder : MonoBehaviour
{
	public CurvySpline Spline;
	public float CapWidth;

	// Two vertices a point, CapWidth apart across the path, joined by two triangles a segment.
	public void Refresh()
	{
		Vector3[] p = Spline.Points();
		var vertices = new Vector3[p.Length * 2];
		var triangles = new int[(p.Length - 1) * 6];
		for (int i = 0; i < p.Length; i++)
		{
			Vector3 along = p[i + 1 < p.Length ? i + 1 : i] - p[i > 0 ? i - 1 : i];
			Vector3 across = new Vector3(along.z, 0, -along.x).normalized * (CapWidth / 2);
			vertices[i * 2] = p[i] - across;
			vertices[i * 2 + 1] = p[i] + across;
		}
		for (int i = 0, t = 0; i < p.Length - 1; i++)
		{
			foreach (int corner in new[] { 0, 2, 1, 1, 2, 3 }) triangles[t++] = i * 2 + corner;
		}
		var mesh = new Mesh();
		mesh.name = name;
		mesh.vertices = vertices;
		mesh.triangles = triangles;
		GetComponent<MeshFilter>().mesh = mesh;
	}
}
