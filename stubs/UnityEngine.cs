// Stand-in for the Unity engine, the host, which is not rebuilt: the members the game's scripts call,
// with just the engine behaviour they rest on. Engine holds the host's few calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool dead;

		// As in Unity, a destroyed object equals null.
		public static bool operator == (Object a, Object b) { return a is null || a.dead ? b is null || b.dead : (object)a == b; }
		public static bool operator != (Object a, Object b) { return !(a == b); }
		// At the end of the frame.
		public static void Destroy (GameObject g) { Engine.doomed.Add(g); }

		public static void DontDestroyOnLoad (Object o)
		{
			// Only a Component is accepted here: a GameObject argument fails this cast with
			// InvalidCastException. Unity's DontDestroyOnLoad also accepts a GameObject.
			Transform t = ((Component)o).transform;
			while (t.parent != null)
				t = t.parent;
			t.gameObject.kept = true;
		}

		public static T[] FindObjectsOfType<T> () { return Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.comps).OfType<T>().ToArray(); }

		// Copies the object with its children and components, repointing fields at the copy's parts.
		public static Object Instantiate (Object o)
		{
			Dictionary<object, object> map = new Dictionary<object, object>();
			// The copy keeps the original's name and every field, private ones included. Unity
			// instead appends "(Clone)" to the name and copies only serialized fields. Passing a
			// GameObject throws here, though Unity accepts one.
			GameObject g = Copy(((Component)o).gameObject, map);
			foreach (object c in map.Values)
				for (Type t = c.GetType(); t != null; t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(Engine.Fields | BindingFlags.DeclaredOnly))
						if (f.GetValue(c) is object v && map.TryGetValue(v, out object n))
							f.SetValue(c, n);
			g.transform.parent = null;
			Engine.Wake(g);
			return (Object)map[o];
		}

		static GameObject Copy (GameObject g, Dictionary<object, object> map)
		{
			GameObject n = (GameObject)g.MemberwiseClone();
			map[g] = n;
			n.comps = new List<Component>();
			Engine.objects.Add(n);
			foreach (Component c in g.comps)
			{
				Component k = (Component)c.MemberwiseClone();
				map[c] = k;
				n.comps.Add(k);
				if (k is MonoBehaviour b)
					b.awake = b.on = b.started = false;
			}
			foreach (GameObject child in Engine.Children(g))
				Copy(child, map);
			return n;
		}
	}

	public sealed class GameObject : Object
	{
		public string name;
		public int layer;
		public bool activeSelf = true;
		public Transform transform;
		internal bool kept;
		internal List<Component> comps = new List<Component>();

		public GameObject (string name)
		{
			this.name = name;
			Engine.objects.Add(this);
			transform = AddComponent<Transform>();
		}

		public bool activeInHierarchy { get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public void SetActive (bool value) { activeSelf = value; Engine.Wake(this); }

		public T AddComponent<T> () where T : Component, new()
		{
			T c = new T();
			c.gameObject = this;
			comps.Add(c);
			// The serializer's part: a null public field of a plain [Serializable] class gets an instance.
			foreach (FieldInfo f in typeof(T).GetFields(BindingFlags.Instance | BindingFlags.Public))
				if (f.FieldType.IsSerializable && f.FieldType.GetConstructor(Type.EmptyTypes) != null && f.GetValue(c) == null)
					f.SetValue(c, Activator.CreateInstance(f.FieldType));
			if (c is MonoBehaviour)
				Engine.Wake(this);
			return c;
		}

		public T GetComponent<T> () { return comps.OfType<T>().FirstOrDefault(); }
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public string name { get { return gameObject.name; } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Collider2D collider2D { get { return GetComponent<Collider2D>(); } }
		public Rigidbody2D rigidbody2D { get { return GetComponent<Rigidbody2D>(); } }
		public T GetComponent<T> () { return gameObject.GetComponent<T>(); }
	}

	public class MonoBehaviour : Component
	{
		internal bool awake, on, started;

		// Runs to the first yield at once; Engine.Frame resumes it.
		public void StartCoroutine (IEnumerator steps)
		{
			// Nothing checks whether the object is active, so the routine runs anyway. Unity
			// refuses to start a coroutine on an inactive GameObject and logs an error.
			Engine.Routine r = new Engine.Routine { owner = this, steps = steps };
			Engine.routines.Add(r);
			Engine.Step(r);
		}

		public void StopAllCoroutines () { Engine.routines.RemoveAll(r => r.owner == this); }
	}

	// No rotation or scale in the hierarchy: a child's position is its parent's plus its own.
	public class Transform : Component
	{
		Transform p;
		public Vector3 localPosition, eulerAngles, localScale = new Vector3(1, 1, 1);

		public Vector3 position
		{
			get { return p == null ? localPosition : p.position + localPosition; }
			set { localPosition = p == null ? value : value - p.position; }
		}

		// Setting the parent keeps the world position.
		public Transform parent
		{
			get { return p; }
			set { Vector3 world = position; p = value; position = world; }
		}
	}

	public class Camera : Component
	{
		public static Camera main;
		public float orthographicSize = 5;
		public Color backgroundColor;

		/// <summary>
		/// Camera.main is simply the last Camera constructed, with no tag check, even after it is
		/// destroyed. Unity returns the first enabled camera tagged MainCamera.
		/// </summary>
		public Camera () { main = this; }
		// For an orthographic camera.
		public Vector3 ScreenToWorldPoint (Vector3 p)
		{
			float unit = orthographicSize*2/Screen.height;
			return transform.position + new Vector3((p.x - Screen.width/2F)*unit, (p.y - Screen.height/2F)*unit, p.z);
		}
	}

	public class Renderer : Component { public bool enabled = true; }
	public class SpriteRenderer : Renderer { public Color color = Color.white; }
	public class TextMesh : Component { public string text; public Color color = Color.white; }
	public class Collider2D : Component { }
	public class BoxCollider2D : Collider2D { public Vector2 size = new Vector2(1, 1); }
	public class Rigidbody2D : Component { }
	public class Animator : Component { }
	/// <summary>
	/// isPlaying stays true once set, since there is no clip to end. Unity's isPlaying becomes
	/// false when playback finishes.
	/// </summary>
	public class AudioSource : Component { public bool isPlaying; public void Play () { isPlaying = true; } }
	public class Material : Object { public Color color; public Vector2 mainTextureOffset; }
	public class TextAsset : Object { public string text; }
	public class Font : Object { }
	public class HideInInspector : Attribute { }
	public class WaitForSeconds { internal float seconds; public WaitForSeconds (float seconds) { this.seconds = seconds; } }
	public struct Touch { public Vector2 position; }

	public static class Input
	{
		public static Touch[] touches = new Touch[0];
		public static int touchCount { get { return touches.Length; } }
	}

	/// <summary>
	/// The screen size is fixed at 640 by 960, whereas Unity reports the device's resolution.
	/// </summary>
	public static class Screen { public static int width = 640, height = 960; }
	public static class QualitySettings { public static int antiAliasing; }
	public static class Time { public static float time, deltaTime, timeScale = 1; }

	public static class Application
	{
		public static int targetFrameRate, loadedLevel;
		// At the end of the frame.
		public static void LoadLevel (int n) { Engine.level = n; }
	}

	public static class Debug
	{
		public static List<string> logs = new List<string>();
		/// <summary>
		/// message.ToString() throws on null, whereas Unity's Debug.Log logs a null message as
		/// text.
		/// </summary>
		public static void Log (object message) { logs.Add(message.ToString()); Console.WriteLine(message); }
		public static void LogWarning (object message) { Log(message); }
	}

	public static class Mathf
	{
		public static float Lerp (float a, float b, float t) { return a + (b - a)*Math.Clamp(t, 0, 1); }
		public static float Round (float f) { return MathF.Round(f); }
	}

	public static class Random
	{
		static System.Random random = new System.Random();
		public static int Range (int min, int max) { return random.Next(min, max); }
	}

	public struct Vector2
	{
		public float x, y;
		public Vector2 (float x, float y) { this.x = x; this.y = y; }
		public static Vector2 zero;
		public static Vector2 operator + (Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
		public static implicit operator Vector3 (Vector2 v) { return new Vector3(v.x, v.y, 0); }
		public static implicit operator Vector2 (Vector3 v) { return new Vector2(v.x, v.y); }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator - (Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 Lerp (Vector3 a, Vector3 b, float t) { return new Vector3(Mathf.Lerp(a.x, b.x, t), Mathf.Lerp(a.y, b.y, t), Mathf.Lerp(a.z, b.z, t)); }
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color (float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color black = new Color(0, 0, 0), white = new Color(1, 1, 1);
		public static Color Lerp (Color x, Color y, float t) { return new Color(Mathf.Lerp(x.r, y.r, t), Mathf.Lerp(x.g, y.g, t), Mathf.Lerp(x.b, y.b, t), Mathf.Lerp(x.a, y.a, t)); }
	}

	// The host's side: scenes (functions that build objects), frames, the app's pause, and a clear for tests.
	public static class Engine
	{
		public static List<Action> scenes = new List<Action>();
		internal const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
		internal static List<GameObject> objects = new List<GameObject>(), doomed = new List<GameObject>();
		internal static List<Routine> routines = new List<Routine>();
		internal static int level = -1;
		static int frame;
		static bool loading;
		static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

		internal class Routine { public MonoBehaviour owner; public IEnumerator steps; public int frame; public float at; }

		// Destroys what DontDestroyOnLoad does not keep, builds scene n, then wakes what it built in order.
		public static void Load (int n)
		{
			foreach (GameObject g in objects.ToArray())
				if (!g.kept && g.transform.parent == null)
					Kill(g);
			Application.loadedLevel = n;
			int first = objects.Count;
			loading = true;
			scenes[n]();
			loading = false;
			foreach (GameObject g in objects.GetRange(first, objects.Count - first))
				Wake(g);
		}

		// Runs one frame of 1/60 s of game time.
		public static void Frame ()
		{
			frame++;
			Time.deltaTime = Time.timeScale/60F;
			Time.time += Time.deltaTime;
			foreach (MonoBehaviour b in Live(false))
			{
				b.started = true;
				if (Send(b, "Start") is IEnumerator e)
					b.StartCoroutine(e);
			}
			Triggers();
			Call("Update");
			foreach (Routine r in routines.ToArray())
				if (routines.Contains(r) && r.frame < frame && Time.time >= r.at)
					Step(r);
			Call("LateUpdate");
			doomed.ForEach(Kill);
			doomed.Clear();
			int n = level;
			level = -1;
			if (n >= 0)
				Load(n);
		}

		// As the phone does when the app leaves the screen or comes back.
		public static void Pause (bool paused) { Call("OnApplicationPause", paused); }

		// Clears every object, the time and the touches, for the tests.
		public static void Reset ()
		{
			objects.ToList().ForEach(Kill);
			doomed.Clear();
			level = -1;
			Time.time = 0;
			Time.timeScale = 1;
			Input.touches = new Touch[0];
			Debug.logs.Clear();
		}

		// Awake (once) and OnEnable for newly active behaviours; inactive ones lose their coroutines.
		internal static void Wake (GameObject g)
		{
			if (loading)
				return;
			foreach (MonoBehaviour b in g.comps.OfType<MonoBehaviour>().ToArray())
				if (!g.activeInHierarchy)
				{
					// Deactivation only marks the behaviour off and drops its coroutines. Unity
					// would also send OnDisable, which Engine never sends.
					b.on = false;
					b.StopAllCoroutines();
				}
				else if (!b.on)
				{
					if (!b.awake)
					{
						b.awake = true;
						Send(b, "Awake");
					}
					b.on = true;
					Send(b, "OnEnable");
				}
			foreach (GameObject child in Children(g))
				Wake(child);
		}

		internal static void Step (Routine r)
		{
			r.frame = frame;
			if (!r.steps.MoveNext())
				routines.Remove(r);
			else
				r.at = r.steps.Current is WaitForSeconds w ? Time.time + w.seconds : 0;
		}

		internal static GameObject[] Children (GameObject g)
		{
			return objects.Where(o => (object)o.transform.parent == g.transform).ToArray();
		}

		static void Kill (GameObject g)
		{
			foreach (GameObject child in Children(g))
				Kill(child);
			objects.Remove(g);
			// Neither OnDisable nor OnDestroy is sent, unlike Unity when a GameObject is
			// destroyed.
			g.dead = true;
			foreach (Component c in g.comps)
				c.dead = true;
			routines.RemoveAll(r => r.owner.dead);
		}

		static List<MonoBehaviour> Live (bool started)
		{
			return objects.SelectMany(g => g.comps).OfType<MonoBehaviour>().Where(b => b.on && b.started == started).ToList();
		}

		static void Call (string message, params object[] args)
		{
			foreach (MonoBehaviour b in Live(true))
				if (b.on)
					Send(b, message, args);
		}

		// Finds the message on the script's class or its base classes, private or not.
		static object Send (MonoBehaviour b, string message, params object[] args)
		{
			MethodInfo m = null;
			for (Type t = b.GetType(); m == null && t != null; t = t.BaseType)
				m = t.GetMethod(message, Fields | BindingFlags.DeclaredOnly);
			return m?.Invoke(b, BindingFlags.DoNotWrapExceptions, null, args, null);
		}

		// OnTriggerEnter2D to both objects when their boxes (size times localScale) begin to overlap.
		static void Triggers ()
		{
			BoxCollider2D[] boxes = Object.FindObjectsOfType<BoxCollider2D>();
			HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
			foreach (BoxCollider2D a in boxes)
				foreach (BoxCollider2D b in boxes)
					if (a != b && Overlap(a, b) && now.Add((a, b)) && !touching.Contains((a, b)))
						foreach (MonoBehaviour script in a.gameObject.comps.OfType<MonoBehaviour>().ToArray())
							if (script.on)
								Send(script, "OnTriggerEnter2D", b);
			touching = now;
		}

		static bool Overlap (BoxCollider2D a, BoxCollider2D b)
		{
			Vector3 d = a.transform.position - b.transform.position, s = a.transform.localScale, t = b.transform.localScale;
			return Math.Abs(d.x)*2 < a.size.x*s.x + b.size.x*t.x && Math.Abs(d.y)*2 < a.size.y*s.y + b.size.y*t.y;
		}
	}
}
