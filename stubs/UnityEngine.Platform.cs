// Stand-in for the Unity engine's platform services (namespace UnityEngine): time, screen, input,
// application, log, saved preferences and resources, fed by the host (UnityEngine.Host.cs).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		internal static double now;
		static float scale = 1;
		static float delta;

		public static float time { get { return (float) now; } }
		public static float deltaTime { get { return delta; } }

		public static float timeScale
		{
			get { return scale; }
			set { scale = value; }
		}

		// A frame of game time: the frame's length times the time scale.
		internal static void Advance(float frameTime)
		{
			delta = frameTime * scale;
			now += delta;
		}

		internal static void Reset()
		{
			now = 0;
			delta = 0;
			scale = 1;
		}
	}

	public static class Screen
	{
		public static int width { get; set; } = 1280;
		public static int height { get; set; } = 720;
	}

	public enum KeyCode { Escape }

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public TouchPhase phase;
		// Screen pixels from the bottom left.
		public Vector2 position;
	}

	public static class Input
	{
		public static Vector3 acceleration { get { return Host.acceleration; } }
		public static Touch[] touches { get { return Host.touches.ToArray(); } }

		public static bool GetKeyDown(KeyCode key)
		{
			return Host.key == key;
		}

		public static float GetAxis(string axisName)
		{
			return axisName == "Horizontal" ? Host.Horizontal : 0;
		}
	}

	public static class Application
	{
		public static int loadedLevel { get { return Host.level; } }

		// The load happens at the end of the frame.
		public static void LoadLevel(int index)
		{
			Host.RequestLevel(index);
		}

		public static void LoadLevel(string name)
		{
			int index = Host.SceneIndex(name);
			if (index < 0)
				Debug.Log("Level '" + name + "' couldn't be loaded because it has not been added to the build settings.");
			else
				Host.RequestLevel(index);
		}

		// Prints the URL and opens nothing.
		public static void OpenURL(string url)
		{
			Console.WriteLine("OpenURL " + url);
		}

		public static void Quit()
		{
			Host.Quit = true;
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}
	}

	// Kept in memory; Save writes them to the host's file, which is read at first use.
	public static class PlayerPrefs
	{
		internal static string path;
		static Dictionary<string, object> values;

		internal static void Use(string file)
		{
			path = file;
			values = null;
		}

		static Dictionary<string, object> Values()
		{
			if (values == null)
			{
				values = new Dictionary<string, object>();
				if (path != null && File.Exists(path))
					foreach (string[] line in File.ReadAllLines(path).Select(l => l.Split('\t')).Where(l => l.Length == 3))
						values[Uri.UnescapeDataString(line[0])] = line[1] == "int" ? (object) int.Parse(line[2]) : Uri.UnescapeDataString(line[2]);
			}
			return values;
		}

		public static bool HasKey(string key)
		{
			return Values().ContainsKey(key);
		}

		public static int GetInt(string key, int defaultValue = 0)
		{
			object value;
			return Values().TryGetValue(key, out value) && value is int ? (int) value : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			Values()[key] = value;
		}

		public static string GetString(string key, string defaultValue = "")
		{
			object value;
			return Values().TryGetValue(key, out value) && value is string ? (string) value : defaultValue;
		}

		public static void SetString(string key, string value)
		{
			Values()[key] = value;
		}

		public static void Save()
		{
			if (path != null)
				File.WriteAllLines(path, Values().Select(v => Uri.EscapeDataString(v.Key) + "\t" + (v.Value is int ? "int\t" + v.Value : "string\t" + Uri.EscapeDataString((string) v.Value))));
		}
	}

	public static class Resources
	{
		// A texture named after Resources/NAME.png beside the program, or null.
		public static Object Load(string path)
		{
			return File.Exists(Path.Combine(AppContext.BaseDirectory, "Resources", path + ".png")) ? new Texture2D { name = path } : null;
		}
	}
}
