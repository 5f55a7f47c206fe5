// Stand-in for the Unity engine: Time, Input, Screen, Application, Debug, PlayerPrefs and the device enums.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class Time
	{
		internal static double s_time;
		internal static float s_deltaTime;
		internal static double s_realtime;
		internal static int s_frameCount;
		internal static bool s_inFixedStep;
		private static float s_timeScale = 1f;
		private static float s_fixedDeltaTime = 0.02f;
		private static float s_maximumDeltaTime = 1f / 3f;

		/// <summary>Scaled seconds since the start, at the beginning of this frame.</summary>
		public static float time { get { return (float)s_time; } }

		/// <summary>The frame's length times timeScale (fixedDeltaTime inside FixedUpdate).</summary>
		public static float deltaTime { get { return s_inFixedStep ? s_fixedDeltaTime : s_deltaTime; } }

		public static float timeScale { get { return s_timeScale; } set { s_timeScale = value; } }
		public static float fixedDeltaTime { get { return s_fixedDeltaTime; } set { s_fixedDeltaTime = value; } }
		public static float maximumDeltaTime { get { return s_maximumDeltaTime; } set { s_maximumDeltaTime = value; } }

		/// <summary>Unscaled seconds, advanced by the frame loop.</summary>
		public static float realtimeSinceStartup { get { return (float)s_realtime; } }

		public static int frameCount { get { return s_frameCount; } }

		internal static void reset()
		{
			s_time = 0;
			s_deltaTime = 0f;
			s_realtime = 0;
			s_frameCount = 0;
			s_inFixedStep = false;
			s_timeScale = 1f;
			s_fixedDeltaTime = 0.02f;
			s_maximumDeltaTime = 1f / 3f;
		}
	}

	public enum KeyCode
	{
		None,
		Return,
		Escape,
		Space,
		UpArrow,
		DownArrow,
		RightArrow,
		LeftArrow,
		JoystickButton0
	}

	public enum TouchPhase
	{
		Began,
		Moved,
		Stationary,
		Ended,
		Canceled
	}

	/// <summary>A finger on the screen; position in pixels, origin bottom left. The host fills it in.</summary>
	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public TouchPhase phase { get; set; }
	}

	/// <summary>
	/// Keys and touches as the host set them for this frame. Axes and buttons come from
	/// ProjectSettings/InputManager.asset: entries "- m_Name: X" with "negativeButton: key" / "positiveButton: key"
	/// lines (Unity's key names: left, right, up, down, space, joystick button 0); an axis reads -1, 0 or 1.
	/// </summary>
	public static class Input
	{
		internal struct Axis
		{
			internal KeyCode negative;
			internal KeyCode positive;
		}

		internal static HashSet<KeyCode> s_held = new HashSet<KeyCode>();
		private static HashSet<KeyCode> s_last = new HashSet<KeyCode>();
		private static HashSet<KeyCode> s_down = new HashSet<KeyCode>();
		private static HashSet<KeyCode> s_up = new HashSet<KeyCode>();
		private static Touch[] s_touches = new Touch[0];
		internal static Touch[] s_nextTouches = new Touch[0];
		internal static Dictionary<string, Axis> s_axes;

		internal static void reset()
		{
			s_held = new HashSet<KeyCode>();
			s_last = new HashSet<KeyCode>();
			s_down = new HashSet<KeyCode>();
			s_up = new HashSet<KeyCode>();
			s_touches = new Touch[0];
			s_nextTouches = new Touch[0];
			s_axes = null;
		}

		internal static void beginFrame()
		{
			s_touches = s_nextTouches;
			s_nextTouches = new Touch[0];
			s_down = new HashSet<KeyCode>(s_held);
			s_down.ExceptWith(s_last);
			s_up = new HashSet<KeyCode>(s_last);
			s_up.ExceptWith(s_held);
			s_last = new HashSet<KeyCode>(s_held);
		}

		public static bool GetKey(KeyCode key) { return s_last.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return s_down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return s_up.Contains(key); }

		/// <summary>The stand-in has touches and no mouse.</summary>
		public static bool GetMouseButtonDown(int button) { return false; }

		public static int touchCount { get { return s_touches.Length; } }
		public static Touch GetTouch(int index) { return s_touches[index]; }
		public static Touch[] touches { get { return (Touch[])s_touches.Clone(); } }

		public static float GetAxis(string axisName)
		{
			Axis axis = find(axisName);
			return (GetKey(axis.positive) ? 1f : 0f) - (GetKey(axis.negative) ? 1f : 0f);
		}

		public static bool GetButton(string buttonName)
		{
			return GetKey(find(buttonName).positive);
		}

		public static bool GetButtonDown(string buttonName) { return GetKeyDown(find(buttonName).positive); }
		public static bool GetButtonUp(string buttonName) { return GetKeyUp(find(buttonName).positive); }

		private static Axis find(string name)
		{
			if(s_axes == null)
				s_axes = load();
			Axis axis;
			if(!s_axes.TryGetValue(name, out axis))
				throw new ArgumentException("Input Axis " + name + " is not setup.");
			return axis;
		}

		private static Dictionary<string, Axis> load()
		{
			Dictionary<string, Axis> axes = new Dictionary<string, Axis>();
			string root = EngineLoop.projectRoot;
			string path = root == null ? null : Path.Combine(root, "ProjectSettings", "InputManager.asset");
			if(path == null || !File.Exists(path))
				return axes;
			string name = null;
			Axis axis = new Axis();
			foreach(string raw in File.ReadAllLines(path))
			{
				string line = raw.Trim();
				if(line.StartsWith("- "))
				{
					if(name != null)
						axes[name] = axis;
					name = null;
					axis = new Axis();
					line = line.Substring(2).Trim();
				}
				int colon = line.IndexOf(':');
				if(colon < 0)
					continue;
				string key = line.Substring(0, colon).Trim();
				string value = line.Substring(colon + 1).Trim();
				// Only m_Name, negativeButton and positiveButton are read, so the alt buttons and
				// joystick axis settings Unity also uses are ignored. A later entry with the same
				// name replaces an earlier one, where Unity combines them.
				if(key == "m_Name")
					name = value;
				else if(key == "negativeButton")
					axis.negative = keyCode(value);
				else if(key == "positiveButton")
					axis.positive = keyCode(value);
			}
			if(name != null)
				axes[name] = axis;
			return axes;
		}

		private static KeyCode keyCode(string name)
		{
			switch(name)
			{
				case "left": return KeyCode.LeftArrow;
				case "right": return KeyCode.RightArrow;
				case "up": return KeyCode.UpArrow;
				case "down": return KeyCode.DownArrow;
			}
			KeyCode key;
			// Key names outside this small KeyCode set, such as "a" or "left shift", become None
			// here, while Unity binds them to their keys.
			return Enum.TryParse(name.Replace(" ", ""), true, out key) ? key : KeyCode.None;
		}
	}

	public static class Screen
	{
		/// <summary>
		/// The size starts at 960 by 640, not the real display or window size that Unity reports.
		/// </summary>
		internal static int s_width = 960;
		internal static int s_height = 640;

		public static int width { get { return s_width; } }
		public static int height { get { return s_height; } }
		/// <summary>
		/// These rotation flags, and the keyboard's flags below, are only stored and rotate
		/// nothing, whereas in Unity they decide which orientations may be rotated to.
		/// </summary>
		public static bool autorotateToPortrait { get; set; }
		public static bool autorotateToPortraitUpsideDown { get; set; }
		public static bool autorotateToLandscapeLeft { get; set; }
		public static bool autorotateToLandscapeRight { get; set; }
	}

	public static class TouchScreenKeyboard
	{
		public static bool autorotateToPortrait { get; set; }
		public static bool autorotateToPortraitUpsideDown { get; set; }
		public static bool autorotateToLandscapeLeft { get; set; }
		public static bool autorotateToLandscapeRight { get; set; }
	}

	public enum RuntimePlatform
	{
		OSXEditor,
		OSXPlayer,
		WindowsPlayer,
		WindowsEditor,
		IPhonePlayer,
		Android,
		LinuxPlayer
	}

	public enum iPhoneGeneration
	{
		Unknown,
		iPhone,
		iPhone3G,
		iPhone3GS,
		iPodTouch1Gen,
		iPodTouch2Gen,
		iPodTouch3Gen,
		iPad1Gen,
		iPhone4,
		iPodTouch4Gen,
		iPad2Gen,
		iPhone4S,
		iPad4Gen,
		iPhoneUnknown,
		iPadUnknown,
		iPodTouchUnknown
	}

	/// <summary>A desktop release player.</summary>
	public static class Application
	{
		/// <summary>
		/// This always reports LinuxPlayer, whatever operating system runs it, while Unity reports
		/// the platform actually running.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
		public static bool isEditor { get { return false; } }
		public static bool isPlaying { get { return true; } }
		public static int targetFrameRate { get; set; }

		/// <summary>LANTALIN_DATA_PATH when set, else a folder under the user's local application data.</summary>
		public static string persistentDataPath
		{
			get
			{
				string path = Environment.GetEnvironmentVariable("LANTALIN_DATA_PATH");
				if(!string.IsNullOrEmpty(path))
					return path;
				return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Lantalin");
			}
		}
	}

	/// <summary>One line on standard output per call.</summary>
	public static class Debug
	{
		public static bool isDebugBuild { get { return false; } }

		public static void Log(object message)
		{
			Console.WriteLine(message);
		}

		public static void LogWarning(object message)
		{
			Console.WriteLine("Warning: " + message);
		}

		public static void LogError(object message)
		{
			Console.WriteLine("Error: " + message);
		}
	}

	/// <summary>Kept in memory; read on first use from prefs.json under persistentDataPath, written there by Save.</summary>
	public static class PlayerPrefs
	{
		internal static Dictionary<string, object> s_values;

		private static string path { get { return Path.Combine(Application.persistentDataPath, "prefs.json"); } }

		private static Dictionary<string, object> values
		{
			get
			{
				if(s_values == null)
					s_values = load();
				return s_values;
			}
		}

		private static Dictionary<string, object> load()
		{
			Dictionary<string, object> loaded = new Dictionary<string, object>();
			if(!File.Exists(path))
				return loaded;
			using(JsonDocument doc = JsonDocument.Parse(File.ReadAllText(path)))
			{
				foreach(JsonProperty p in doc.RootElement.EnumerateObject())
				{
					JsonElement v = p.Value;
					if(v.ValueKind == JsonValueKind.String)
						loaded[p.Name] = v.GetString();
					else if(v.GetRawText().IndexOfAny(new char[] { '.', 'e', 'E' }) < 0)
						loaded[p.Name] = v.GetInt32();
					else
						loaded[p.Name] = (float)v.GetDouble();
				}
			}
			return loaded;
		}

		/// <summary>Ints are written without a decimal point, floats always with one.</summary>
		public static void Save()
		{
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			using(FileStream stream = File.Create(path))
			using(Utf8JsonWriter writer = new Utf8JsonWriter(stream, new JsonWriterOptions { Indented = true }))
			{
				writer.WriteStartObject();
				foreach(KeyValuePair<string, object> pair in values)
				{
					if(pair.Value is int)
						writer.WriteNumber(pair.Key, (int)pair.Value);
					else if(pair.Value is float)
					{
						string text = ((float)pair.Value).ToString("R", System.Globalization.CultureInfo.InvariantCulture);
						writer.WritePropertyName(pair.Key);
						writer.WriteRawValue(text.IndexOfAny(new char[] { '.', 'E' }) < 0 ? text + ".0" : text);
					}
					else
						writer.WriteString(pair.Key, (string)pair.Value);
				}
				writer.WriteEndObject();
			}
		}

		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { object v; return values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue; }
		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static float GetFloat(string key, float defaultValue) { object v; return values.TryGetValue(key, out v) && v is float ? (float)v : defaultValue; }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { object v; return values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue; }
		public static void SetInt(string key, int value) { values[key] = value; }
		public static void SetFloat(string key, float value) { values[key] = value; }
		public static void SetString(string key, string value) { values[key] = value; }
		public static void DeleteAll() { values.Clear(); }
	}
}
