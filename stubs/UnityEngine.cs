// Stand-in for Unity's UnityEngine, UnityEngine.UI and UnityEngine.SceneManagement: not Unity.
// Only the members that the scripts, the start program and the tests call, written from those callers.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool destroyed;

		// Unity's rule: an object destroyed by a scene change compares equal to null.
		public static bool operator == (Object a, Object b) => a is null ? b is null || b.destroyed : b is null ? a.destroyed : ReferenceEquals (a, b);
		public static bool operator != (Object a, Object b) => !(a == b);
		public override bool Equals (object o) => base.Equals (o);
		public override int GetHashCode () => base.GetHashCode ();
	}

	public class GameObject : Object
	{
		public readonly Transform transform;
		readonly List<Component> components = new List<Component> ();
		public bool activeSelf { get; private set; } = true;

		public GameObject (string name)
		{
			this.name = name;
			transform = AddComponent<Transform> ();
			PlayerLoop.objects.Add (this);
		}

		/// <summary>
		/// Unlike Unity, adding a MonoBehaviour here runs no Awake; Awake and Start run only for
		/// objects built during a scene load.
		/// </summary>
		public T AddComponent<T> () where T : Component, new()
		{
			T c = new T { gameObject = this };
			components.Add (c);
			return c;
		}

		public T GetComponent<T> () where T : Component => components.OfType<T> ().FirstOrDefault ();

		/// <summary>
		/// Only the flag changes, where Unity would also call OnEnable or OnDisable.
		/// </summary>
		public void SetActive (bool value) => activeSelf = value;

		public static GameObject Find (string name) => PlayerLoop.objects.FirstOrDefault (g => g.name == name && g.activeSelf);

		// Calls that method, public or private, on each of the object's MonoBehaviours.
		public void SendMessage (string methodName)
		{
			// A method that no component has is skipped silently, where Unity's default
			// SendMessage logs a no-receiver error.
			foreach (Component c in components.ToArray ())
				if (c is MonoBehaviour)
					c.GetType ().GetMethod (methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke (c, null);
		}

		internal void Destroy ()
		{
			destroyed = true;
			foreach (Component c in components)
				c.destroyed = true;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
	}

	public class Transform : Component
	{
		public Vector3 position;
		public Quaternion rotation = Quaternion.identity;
		public Vector3 localScale = new Vector3 (1, 1, 1);
	}

	public class MonoBehaviour : Component {}
	public class ScriptableObject : Object {}
	public class Sprite : Object {}
	public class AudioClip : Object {}
	public class SpriteRenderer : Component { public Sprite sprite; }

	public class AudioSource : Component
	{
		public AudioClip clip;
		public bool isPlaying { get; private set; }
		/// <summary>
		/// isPlaying stays true once set; in Unity it turns false when the clip finishes or is
		/// stopped.
		/// </summary>
		public void Play () => isPlaying = true;
	}

	[AttributeUsage (AttributeTargets.Field, AllowMultiple = true)]
	public class HeaderAttribute : Attribute
	{
		public HeaderAttribute (string header) {}
	}

	public struct Vector2
	{
		public float x, y;
		public Vector2 (float x, float y) { this.x = x; this.y = y; }
		public static implicit operator Vector3 (Vector2 v) => new Vector3 (v.x, v.y, 0);
		public static implicit operator Vector2 (Vector3 v) => new Vector2 (v.x, v.y);
	}

	public struct Vector3
	{
		public float x, y, z;
		public static readonly Vector3 zero = new Vector3 ();
		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 operator + (Vector3 a, Vector3 b) => new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator - (Vector3 a, Vector3 b) => new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator * (Vector3 a, float k) => new Vector3 (a.x * k, a.y * k, a.z * k);
		public static bool operator == (Vector3 a, Vector3 b) => a.x == b.x && a.y == b.y && a.z == b.z;
		public static bool operator != (Vector3 a, Vector3 b) => !(a == b);
		public override bool Equals (object o) => o is Vector3 v && v == this;
		public override int GetHashCode () => (x, y, z).GetHashCode ();
	}

	public struct Vector4
	{
		public float x, y, z, w;
		public static readonly Vector4 zero = new Vector4 ();
		public Vector4 (float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
		public Vector4 normalized => this * (1 / MathF.Sqrt (x * x + y * y + z * z + w * w));
		public static Vector4 operator + (Vector4 a, Vector4 b) => new Vector4 (a.x + b.x, a.y + b.y, a.z + b.z, a.w + b.w);
		public static Vector4 operator - (Vector4 a, Vector4 b) => new Vector4 (a.x - b.x, a.y - b.y, a.z - b.z, a.w - b.w);
		public static Vector4 operator * (Vector4 a, float k) => new Vector4 (a.x * k, a.y * k, a.z * k, a.w * k);
		public static implicit operator Vector4 (Vector3 v) => new Vector4 (v.x, v.y, v.z, 0);
		public static implicit operator Vector3 (Vector4 v) => new Vector3 (v.x, v.y, v.z);
	}

	public struct Quaternion
	{
		public float x, y, z, w;
		public static readonly Quaternion identity = new Quaternion (0, 0, 0, 1);
		public Quaternion (float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

		// Degrees, turned about z, then x, then y, as Unity does.
		public static Quaternion Euler (Vector3 e)
		{
			float r = MathF.PI / 360;
			float cx = MathF.Cos (e.x * r), sx = MathF.Sin (e.x * r);
			float cy = MathF.Cos (e.y * r), sy = MathF.Sin (e.y * r);
			float cz = MathF.Cos (e.z * r), sz = MathF.Sin (e.z * r);
			return new Quaternion (sx * cy * cz + cx * sy * sz, cx * sy * cz - sx * cy * sz, cx * cy * sz - sx * sy * cz, cx * cy * cz + sx * sy * sz);
		}
	}

	public static class Mathf
	{
		public static float Min (float a, float b) => Math.Min (a, b);
		public static float Max (float a, float b) => Math.Max (a, b);
		public static float Abs (float a) => Math.Abs (a);
	}

	public class AnimationCurve
	{
		float t0, v0, t1, v1;

		public static AnimationCurve Linear (float timeStart, float valueStart, float timeEnd, float valueEnd) =>
			new AnimationCurve { t0 = timeStart, v0 = valueStart, t1 = timeEnd, v1 = valueEnd };

		public float Evaluate (float time) => v0 + (v1 - v0) * Math.Clamp ((time - t0) / (t1 - t0), 0, 1);
	}

	public class Camera
	{
		public static readonly Camera main = new Camera ();

		// A plain orthographic camera: 100 pixels to a world unit, z kept.
		public Vector3 ScreenToWorldPoint (Vector3 p) => new Vector3 (p.x / 100, p.y / 100, p.z);
	}

	public static class Input
	{
		public static Vector3 mousePosition;
	}

	public static class Time
	{
		/// <summary>
		/// The step is a fixed 1/60 s, where Unity's deltaTime follows the real frame time.
		/// </summary>
		public static readonly float deltaTime = 1 / 60f;
	}

	public static class Debug
	{
		public static void Log (object message) => Console.Error.WriteLine (message);
	}

	public static class Random
	{
		static readonly System.Random random = new System.Random ();
		public static int Range (int min, int max) => random.Next (min, max);
	}
}

namespace UnityEngine.UI
{
	/// <summary>
	/// value is a plain field that is not clamped to minValue and maxValue, as Unity's Slider value
	/// is.
	/// </summary>
	public class Slider : MonoBehaviour { public float value; }
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		public static void LoadScene (int sceneBuildIndex) => PlayerLoop.toLoad = sceneBuildIndex;
	}
}
