// Stand-in for the Unity engine's player loop (namespace UnityEngine): the host side that the
// example and the tests drive. It registers and builds scenes, runs frames (Start, physics, Update,
// coroutines and invokes, LateUpdate, OnGUI, scene loads), takes input, delivers collisions and keeps
// each frame's GUI draws as the screen.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		internal const float FrameTime = 1f / 60f;

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<Repeat> invokes = new List<Repeat>();
		static readonly List<Routine> routines = new List<Routine>();
		static readonly List<KeyValuePair<Object, double>> doomed = new List<KeyValuePair<Object, double>>();
		static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
		internal static int building;
		internal static int level;
		static int pendingLevel = -1;
		internal static int frame;

		// Input for the coming frame, and the state it leaves.
		internal static Vector2? click;
		internal static KeyCode? key;
		internal static List<Touch> touches = new List<Touch>();
		static Vector2? pointer;
		static bool press, release;
		static GUITexture hovered;
		static GameObject pressed;
		internal static Vector3 acceleration;

		/// <summary>The value of Input.GetAxis("Horizontal").</summary>
		public static float Horizontal;

		/// <summary>Set by Application.Quit: the host's loop ends.</summary>
		public static bool Quit;

		/// <summary>The screen: what the last frame drew, in order.</summary>
		public static List<DrawCall> Drawn = new List<DrawCall>();

		/// <summary>The file that PlayerPrefs.Save writes and that is read at first use (null: memory only).</summary>
		public static string PrefsPath
		{
			get { return PlayerPrefs.path; }
			set { PlayerPrefs.Use(value); }
		}

		/// <summary>Destroys everything and starts again, with no scenes, time at 0 and Random seeded.</summary>
		public static void Reset(int seed)
		{
			foreach (GameObject o in objects.ToArray())
				DestroyNow(o);
			behaviours.Clear();
			invokes.Clear();
			routines.Clear();
			doomed.Clear();
			scenes.Clear();
			level = 0;
			pendingLevel = -1;
			frame = 0;
			Time.Reset();
			Screen.width = 1280;
			Screen.height = 720;
			Random.generator = new System.Random(seed);
			AudioListener.pause = false;
			click = null;
			key = null;
			touches.Clear();
			pointer = null;
			press = release = false;
			hovered = null;
			pressed = null;
			acceleration = Vector3.zero;
			Horizontal = 0;
			Quit = false;
			Drawn = new List<DrawCall>();
		}

		/// <summary>Registers the builder of the next scene index under its name.</summary>
		public static void AddScene(string name, Action build)
		{
			scenes.Add(new KeyValuePair<string, Action>(name, build));
		}

		internal static int SceneIndex(string name)
		{
			return scenes.FindIndex(s => s.Key == name);
		}

		internal static void RequestLevel(int index)
		{
			if (index < 0 || index >= scenes.Count)
				Debug.Log("Level " + index + " couldn't be loaded because it has not been added to the build settings.");
			else
				pendingLevel = index;
		}

		/// <summary>Loads a scene now: all but the kept objects go, the builder runs, then Awake and OnEnable.</summary>
		public static void LoadScene(int index)
		{
			foreach (GameObject o in objects.ToArray())
				if (!Root(o).kept)
					DestroyNow(o);
			level = index;
			pendingLevel = -1;
			int kept = objects.Count;
			building++;
			try
			{
				scenes[index].Value();
			}
			finally
			{
				building--;
			}
			foreach (GameObject o in objects.Skip(kept).ToArray())
				if (o.transform.parent == null)
					Wake(o);
		}

		static GameObject Root(GameObject o)
		{
			while (o.transform.parent != null)
				o = o.transform.parent.gameObject;
			return o;
		}

		// Awake (once) and OnEnable of the active scripts in this object and its children.
		internal static void Wake(GameObject o)
		{
			if (building > 0 || o.destroyed || !o.activeInHierarchy)
				return;
			foreach (MonoBehaviour b in o.components.OfType<MonoBehaviour>().ToArray())
				Enable(b);
			foreach (Transform child in o.transform.children.ToArray())
				Wake(child.gameObject);
		}

		internal static void Enable(MonoBehaviour b)
		{
			if (building > 0 || b.destroyed || !b.gameObject.activeInHierarchy)
				return;
			if (!b.awoken)
			{
				b.awoken = true;
				Call(b, "Awake");
			}
			if (b.enabled && b.gameObject.activeInHierarchy)
				Call(b, "OnEnable");
		}

		/// <summary>A click at a screen point (top-left origin, as GUI rects), in the next frame.</summary>
		public static void Click(float x, float y)
		{
			click = new Vector2(x, y);
			pointer = click;
			press = release = true;
		}

		/// <summary>A touch held from the next frame at a screen point (top-left origin) until Release.</summary>
		public static void Touch(float x, float y)
		{
			touches.Clear();
			touches.Add(new Touch { phase = TouchPhase.Began, position = new Vector2(x, Screen.height - y) });
			pointer = new Vector2(x, y);
			press = true;
		}

		/// <summary>Ends the held touch in the next frame.</summary>
		public static void Release()
		{
			for (int i = 0; i < touches.Count; i++)
				touches[i] = new Touch { phase = TouchPhase.Ended, position = touches[i].position };
			release = true;
		}

		/// <summary>A key pressed in the next frame.</summary>
		public static void Key(KeyCode code)
		{
			key = code;
		}

		/// <summary>The accelerometer's x from now on.</summary>
		public static void Tilt(float x)
		{
			acceleration = new Vector3(x, 0, 0);
		}

		/// <summary>Delivers OnCollisionEnter to the scripts of the active object, with the named collider.</summary>
		public static bool Hit(string objectName, string colliderName)
		{
			GameObject target = GameObject.Find(objectName);
			GameObject other = objects.Find(o => o.name == colliderName && o.GetComponent<Collider>() != null);
			if (target == null || other == null)
				return false;
			Collision collision = new Collision { contacts = new[] { new ContactPoint { otherCollider = other.GetComponent<Collider>() } } };
			foreach (MonoBehaviour b in target.components.OfType<MonoBehaviour>().ToArray())
				Call(b, "OnCollisionEnter", collision);
			return true;
		}

		/// <summary>Runs frames for this many seconds of unscaled time.</summary>
		public static void Run(float seconds)
		{
			for (int i = 0; i < Math.Max(1, (int) Math.Round(seconds / FrameTime)); i++)
				Frame();
		}

		/// <summary>One frame: Start, physics, mouse events, Update, coroutines and invokes, LateUpdate,
		/// OnGUI with the frame's input, then a scene load asked for.</summary>
		public static void Frame()
		{
			frame++;
			Time.Advance(FrameTime);
			foreach (MonoBehaviour b in Live())
				if (!b.started)
				{
					b.started = true;
					Call(b, "Start");
				}
			foreach (Rigidbody body in objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<Rigidbody>()).Where(r => r != null).ToArray())
				Physics.Step(body, Time.deltaTime);
			MouseEvents();
			foreach (MonoBehaviour b in Live())
				if (b.started)
					Call(b, "Update");
			RunRoutines();
			foreach (MonoBehaviour b in Live())
				if (b.started)
					Call(b, "LateUpdate");
			Drawn = new List<DrawCall>();
			GUI.BeginFrame();
			foreach (GUITexture t in objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<GUITexture>()).Where(t => t.enabled).ToArray())
			{
				Rect r = t.ScreenRect();
				Drawn.Add(new DrawCall("GUITexture", new Rect(r.x, Screen.height - r.y - r.height, r.width, r.height), null, t.texture, 0));
			}
			foreach (MonoBehaviour b in Live())
				Call(b, "OnGUI");
			click = null;
			key = null;
			press = release = false;
			touches.RemoveAll(t => t.phase == TouchPhase.Ended);
			for (int i = 0; i < touches.Count; i++)
				touches[i] = new Touch { phase = TouchPhase.Stationary, position = touches[i].position };
			if (pendingLevel >= 0)
				LoadScene(pendingLevel);
		}

		static MonoBehaviour[] Live()
		{
			return behaviours.Where(b => !b.destroyed && b.enabled && b.gameObject.activeInHierarchy).ToArray();
		}

		// The pointer over a GUITexture, a press and a release, sent to its scripts.
		static void MouseEvents()
		{
			if (pointer == null)
				return;
			Vector2 at = new Vector2(pointer.Value.x, Screen.height - pointer.Value.y);
			GUITexture over = objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<GUITexture>())
				.Where(t => t.enabled && t.ScreenRect().Contains(at)).OrderBy(t => t.transform.position.z).LastOrDefault();
			if (over != hovered)
			{
				if (hovered != null)
					Send(hovered.gameObject, "OnMouseExit");
				if (over != null)
					Send(over.gameObject, "OnMouseEnter");
				hovered = over;
			}
			if (press && over != null)
			{
				pressed = over.gameObject;
				Send(pressed, "OnMouseDown");
			}
			if (release && pressed != null)
			{
				Send(pressed, "OnMouseUp");
				pressed = null;
			}
		}

		internal class Repeat
		{
			internal MonoBehaviour owner;
			internal string method;
			internal double next;
			internal float rate;
		}

		class Routine
		{
			internal MonoBehaviour owner;
			internal IEnumerator steps;
			internal int frame;
			internal double until;
		}

		internal static void StartCoroutine(MonoBehaviour owner, IEnumerator steps)
		{
			Routine r = new Routine { owner = owner, steps = steps };
			if (Step(r))
				routines.Add(r);
		}

		// A method that returns no IEnumerator is simply called.
		internal static void StartCoroutine(MonoBehaviour owner, string method, object[] args)
		{
			object result = Call(owner, method, args);
			if (result is IEnumerator)
				StartCoroutine(owner, (IEnumerator) result);
		}

		// Runs a coroutine to its next yield; false when it has ended.
		static bool Step(Routine r)
		{
			try
			{
				if (!r.steps.MoveNext())
					return false;
			}
			catch (Exception e)
			{
				Report(r.owner, "coroutine", e);
				return false;
			}
			r.frame = frame;
			WaitForSeconds wait = r.steps.Current as WaitForSeconds;
			r.until = wait != null ? Time.now + wait.seconds : 0;
			return true;
		}

		static void RunRoutines()
		{
			foreach (Routine r in routines.ToArray())
			{
				if (r.owner.destroyed || !r.owner.gameObject.activeInHierarchy)
					routines.Remove(r);
				else if (r.frame < frame && Time.now >= r.until - 1e-6 && !(r.steps.Current is WWW && !((WWW) r.steps.Current).isDone) && !Step(r))
					routines.Remove(r);
			}
			foreach (Repeat r in invokes.ToArray())
			{
				if (r.owner.destroyed)
					invokes.Remove(r);
				else if (Time.now >= r.next - 1e-6)
				{
					r.next += r.rate;
					Call(r.owner, r.method);
				}
			}
			foreach (KeyValuePair<Object, double> d in doomed.ToArray())
				if (Time.now >= d.Value - 1e-6)
				{
					doomed.Remove(d);
					DestroyNow(d.Key);
				}
		}

		internal static void Destroy(Object obj, float t)
		{
			doomed.Add(new KeyValuePair<Object, double>(obj, Time.now + t));
		}

		static void DestroyNow(Object obj)
		{
			if (obj.destroyed)
				return;
			GameObject o = obj as GameObject;
			if (ReferenceEquals(o, null))
			{
				Component c = (Component) obj;
				c.destroyed = true;
				c.gameObject.components.Remove(c);
				behaviours.Remove(c as MonoBehaviour);
				return;
			}
			foreach (Transform child in o.transform.children.ToArray())
				DestroyNow(child.gameObject);
			o.transform.parent = null;
			o.destroyed = true;
			foreach (Component c in o.components)
			{
				c.destroyed = true;
				behaviours.Remove(c as MonoBehaviour);
			}
			objects.Remove(o);
		}

		// Calls the method on each script of the object that has it; false when none has.
		internal static bool Send(GameObject o, string method)
		{
			bool found = false;
			foreach (MonoBehaviour b in o.components.OfType<MonoBehaviour>().ToArray())
				if (Method(b.GetType(), method, 0) != null)
				{
					found = true;
					Call(b, method);
				}
			return found;
		}

		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

		static MethodInfo Method(Type type, string name, int count)
		{
			string id = type.FullName + "." + name + "/" + count;
			MethodInfo m;
			if (!methods.TryGetValue(id, out m))
			{
				for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
					m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(x => x.Name == name && x.GetParameters().Length == count);
				methods[id] = m;
			}
			return m;
		}

		// Calls a script's method by name, if it has one; an exception is printed and the frame goes on.
		internal static object Call(MonoBehaviour b, string name, params object[] args)
		{
			MethodInfo m = Method(b.GetType(), name, args.Length);
			if (m == null)
				return null;
			try
			{
				return m.Invoke(b, args);
			}
			catch (TargetInvocationException e)
			{
				Report(b, name, e.InnerException);
				return null;
			}
		}

		static void Report(MonoBehaviour b, string where, Exception e)
		{
			Console.WriteLine(e.GetType().Name + ": " + e.Message + " (" + b.GetType().Name + "." + where + ")");
		}
	}

	/// <summary>One thing drawn in a frame: its kind, screen rect (top-left origin), text, image and rotation.</summary>
	public sealed class DrawCall
	{
		public readonly string kind;
		public readonly Rect rect;
		public readonly string text;
		public readonly string image;
		public readonly float rotation;

		internal DrawCall(string kind, Rect rect, string text, Texture image, float rotation)
		{
			this.kind = kind;
			this.rect = rect;
			this.text = text;
			this.image = image == null ? null : image.name;
			this.rotation = rotation;
		}

		public override string ToString()
		{
			return kind + " [" + rect + "]" + (string.IsNullOrEmpty(text) ? "" : " \"" + text + "\"")
				+ (image == null ? "" : " " + image) + (rotation == 0 ? "" : " rotated " + Math.Round(rotation) + "°");
		}
	}
}
