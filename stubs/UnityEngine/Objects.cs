// Stand-in for the Unity engine (not rebuilt here): scene objects, components and the parts the
// game's scripts use. Behaves as Unity's do for the members the scripts call; no rendering.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool destroyed;

		// A destroyed object equals null, as in Unity.
		public static bool operator ==(Object a, Object b) =>
			a is null || a.destroyed ? b is null || b.destroyed : ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => o != null;
		public override bool Equals(object o) => this == o as Object;
		public override int GetHashCode() => base.GetHashCode();
		public override string ToString() => name + " (" + GetType().FullName + ")";

		public static void Destroy(Object obj, float t = 0) => UnityPlayer.destroys.Add((obj, UnityPlayer.now + t));
		public static void DestroyImmediate(Object obj) => UnityPlayer.DestroyNow(obj);

		/// <summary>
		/// Only a GameObject can be copied here; any other Object throws InvalidCastException,
		/// while Unity copies components and assets too.
		/// </summary>
		public static Object Instantiate(Object original) => Instantiate(original, ((GameObject)original).transform.position, ((GameObject)original).transform.rotation);

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			var source = (GameObject)original;
			var copy = new GameObject(source.name + "(Clone)") { tag = source.tag };
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			copy.transform.localScale = source.transform.localScale;
			foreach (var part in source.components.Where(c => !(c is Transform)))
			{
				// A shallow MemberwiseClone: arrays and other references stay shared with the
				// original, and child objects are not copied, whereas Unity copies the whole
				// hierarchy.
				var clone = (Component)part.Copy();
				clone.gameObject = copy;
				if (clone is MonoBehaviour m) m.awoken = m.started = false;
				copy.components.Add(clone);
			}
			UnityPlayer.Wake(copy);
			return copy;
		}
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		public string tag = "Untagged";
		public Transform transform { get; }
		public bool activeSelf { get; private set; } = true;
		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform { gameObject = this, name = name };
			components.Add(transform);
			UnityPlayer.Objects.Add(this);
		}

		public void SetActive(bool value)
		{
			activeSelf = value;
			UnityPlayer.Wake(this);
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public Component AddComponent(Type componentType)
		{
			// One renderer an object, as in Unity: a second is not added.
			if (typeof(Renderer).IsAssignableFrom(componentType) && GetComponent<Renderer>() != null) return null;
			var c = (Component)Activator.CreateInstance(componentType);
			c.gameObject = this;
			c.name = name;
			components.Add(c);
			UnityPlayer.Wake(this);
			return c;
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
		public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);

		public Component[] GetComponentsInChildren(Type type) =>
			!activeInHierarchy ? new Component[0] : components.Where(type.IsInstanceOfType)
				.Concat(transform.children.SelectMany(c => c.gameObject.GetComponentsInChildren(type))).ToArray();

		public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
		/// <summary>
		/// An undefined tag gives an empty array here; Unity throws for a tag that is not defined
		/// in its tag list.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag) =>
			UnityPlayer.Objects.Where(o => o.tag == tag && o.activeInHierarchy).ToArray();
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		internal object Copy() => MemberwiseClone();
		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public Component GetComponent(Type type) => gameObject.GetComponent(type);
		public Component[] GetComponentsInChildren(Type type) => gameObject.GetComponentsInChildren(type);
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		/// <summary>
		/// Returns nothing here; Unity's StartCoroutine returns a Coroutine.
		/// </summary>
		public void StartCoroutine(IEnumerator routine) => UnityPlayer.Step(this, routine);
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class Transform : Component
	{
		Vector3 worldPosition;
		public Quaternion rotation = Quaternion.identity;
		public Vector3 localScale = new Vector3(1, 1, 1);
		internal List<Transform> children = new List<Transform>();
		Transform parentTransform;

		// Children move with their parent; no parent-space maths for rotations.
		public Vector3 position
		{
			get => worldPosition;
			set
			{
				Vector3 delta = value - worldPosition;
				worldPosition = value;
				foreach (var child in children) child.position += delta;
			}
		}

		public Quaternion localRotation { get => rotation; set => rotation = value; }

		public Transform parent
		{
			get => parentTransform;
			set
			{
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
			}
		}

		public void DetachChildren()
		{
			foreach (var child in children.ToArray()) child.parent = null;
		}

		public void LookAt(Transform target)
		{
			Vector3 d = target.position - position;
			if (d.magnitude == 0) return;
			rotation = Quaternion.AngleAxis(MathF.Atan2(d.x, d.z) * 180 / MathF.PI, Vector3.up)
				* Quaternion.AngleAxis(MathF.Asin(d.y / d.magnitude) * 180 / MathF.PI, Vector3.left);
		}

		// Turns in local space; the children swing round this transform.
		public void Rotate(Vector3 eulers)
		{
			Quaternion old = rotation;
			rotation = old * Quaternion.AngleAxis(eulers.y, Vector3.up) * Quaternion.AngleAxis(-eulers.x, Vector3.left) * Quaternion.AngleAxis(eulers.z, Vector3.forward);
			Quaternion turn = rotation * new Quaternion(-old.x, -old.y, -old.z, old.w);
			foreach (var child in children) child.position = worldPosition + turn * (child.position - worldPosition);
		}

		public Vector3 TransformDirection(Vector3 direction) => rotation * direction;
	}

	public class AudioClip : Object { }
	public class Texture : Object { }
	public class Sprite : Object { }
	public class Material : Object { }

	public class AudioSource : Behaviour
	{
		public bool isPlaying { get; private set; }
		public void Play() => isPlaying = true;
		public void Stop() => isPlaying = false;
		/// <summary>
		/// Plays nothing and leaves isPlaying unchanged; Unity plays the clip.
		/// </summary>
		public void PlayOneShot(AudioClip clip, float volumeScale = 1) { }
	}

	public class Animation : Behaviour
	{
		string playing;

		// Nothing is animated here, so the played clip is printed.
		public bool Play(string animation)
		{
			playing = animation;
			Console.WriteLine(name + " plays " + animation);
			return true;
		}

		public bool IsPlaying(string animation) => playing == animation;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material;
	}

	public class MeshRenderer : Renderer { }

	public class SkinnedMeshRenderer : Renderer
	{
		public Mesh sharedMesh;
		public Transform[] bones;
	}

	public class MeshFilter : Component
	{
		/// <summary>
		/// A plain field; Unity's mesh getter hands back an instanced copy of a shared mesh.
		/// </summary>
		public Mesh mesh;
	}

	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public Vector3[] normals = new Vector3[0];
		public Vector2[] uv = new Vector2[0];
		public int[] triangles = new int[0];
		public BoneWeight[] boneWeights = new BoneWeight[0];
		public Matrix4x4[] bindposes = new Matrix4x4[0];
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public bool useGravity = true;
		public bool isKinematic;
		public bool freezeRotation;
	}

	public class GUITexture : Behaviour
	{
		public Rect pixelInset;
	}

	[AttributeUsage(AttributeTargets.Class)]
	public class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName) { }
	}
}
