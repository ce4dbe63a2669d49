// Stand-in for Unity's device-side statics: Time on a fixed step, Debug, PlayerPrefs, Application, Screen, SystemInfo, Handheld, Resources.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
	public static class Time
	{
		/// <summary>
		/// Each frame adds a fixed 1/30 s, so time and deltaTime follow only the frame count; in
		/// Unity deltaTime is the measured length of the last frame.
		/// </summary>
		internal const float step = 1f / 30;

		public static int frameCount { get; internal set; }
		public static float time { get { return frameCount * step; } }
		public static float deltaTime { get { return step; } }
		/// <summary>
		/// Unity's realtimeSinceStartup counts real seconds since launch; here it is the same
		/// frame-based time as Time.time.
		/// </summary>
		public static float realtimeSinceStartup { get { return time; } }
	}

	public static class Debug
	{
		public static void Log(object message) { Player.Write("log", message); }
		public static void LogWarning(object message) { Player.Write("warning", message); }
		public static void LogError(object message) { Player.Write("error", message); }
		public static void LogException(Exception exception) { Player.Write("exception", exception.GetType().Name + ": " + exception.Message + " " + exception.StackTrace?.Split('\n')[0].Trim()); }
		// Rays are drawn only in the editor's scene view.
		public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
	}

	/// <summary>Kept in $UNITY_DATA/PlayerPrefs.json, written on Save and on quit.</summary>
	public static class PlayerPrefs
	{
		class Store
		{
			public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
			public Dictionary<string, float> floats { get; set; } = new Dictionary<string, float>();
			public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
		}

		static Store store = new Store();
		static string FilePath { get { return Path.Combine(Application.dataFolder, "PlayerPrefs.json"); } }

		internal static void Load()
		{
			store = File.Exists(FilePath) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath)) : new Store();
		}

		public static void Save() { File.WriteAllText(FilePath, JsonSerializer.Serialize(store)); }

		public static void DeleteAll() { store = new Store(); }

		public static bool HasKey(string key) { return store.ints.ContainsKey(key) || store.floats.ContainsKey(key) || store.strings.ContainsKey(key); }

		static T Get<T>(Dictionary<string, T> d, string key, T defaultValue) { T v; return d.TryGetValue(key, out v) ? v : defaultValue; }

		static void Set<T>(Dictionary<string, T> d, string key, T value)
		{
			store.ints.Remove(key); store.floats.Remove(key); store.strings.Remove(key);
			d[key] = value;
		}

		public static int GetInt(string key, int defaultValue) { return Get(store.ints, key, defaultValue); }
		public static float GetFloat(string key, float defaultValue) { return Get(store.floats, key, defaultValue); }
		public static string GetString(string key, string defaultValue) { return Get(store.strings, key, defaultValue); }
		public static void SetInt(string key, int value) { Set(store.ints, key, value); }
		public static void SetFloat(string key, float value) { Set(store.floats, key, value); }
		public static void SetString(string key, string value) { Set(store.strings, key, value); }
	}

	public enum RuntimePlatform { OSXEditor = 0, WindowsEditor = 7, IPhonePlayer = 8, WindowsWebPlayer = 5, Android = 11 }

	public static class Application
	{
		static string pendingLevel;
		static bool pendingAdditive;

		/// <summary>$UNITY_DATA, by default .player-data in the working folder.</summary>
		internal static string dataFolder
		{
			get { return Folder(Environment.GetEnvironmentVariable("UNITY_DATA") is string s && s.Length > 0 ? s : ".player-data"); }
		}

		static string Folder(string path) { Directory.CreateDirectory(path); return Path.GetFullPath(path); }

		public static string persistentDataPath { get { return Folder(Path.Combine(dataFolder, "persistent")); } }
		public static string temporaryCachePath { get { return Folder(Path.Combine(dataFolder, "cache")); } }

		/// <summary>
		/// This stub reads UNITY_PLATFORM on every call and gives Android when it is unset; Unity
		/// reports the platform the player actually runs on.
		/// </summary>
		public static RuntimePlatform platform
		{
			get
			{
				string s = Environment.GetEnvironmentVariable("UNITY_PLATFORM");
				return string.IsNullOrEmpty(s) ? RuntimePlatform.Android : (RuntimePlatform)Enum.Parse(typeof(RuntimePlatform), s, true);
			}
		}

		public static string loadedLevelName { get; internal set; }
		internal static bool quitting;

		public static void LoadLevel(string name) { pendingLevel = name; pendingAdditive = false; }
		public static void LoadLevelAdditive(string name) { pendingLevel = name; pendingAdditive = true; }
		public static void Quit() { quitting = true; }
		/// <summary>
		/// The URL is only written to the player's output; Unity opens it in the browser or app
		/// that handles it.
		/// </summary>
		public static void OpenURL(string url) { Player.Write("url", url); }

		/// <summary>A blank PNG of the screen's size; a relative name is put in the project folder in the editor, else in persistentDataPath.</summary>
		public static void CaptureScreenshot(string fileName)
		{
			bool editor = platform == RuntimePlatform.OSXEditor || platform == RuntimePlatform.WindowsEditor;
			using (FileStream stream = File.Create(Path.Combine(editor ? Directory.GetCurrentDirectory() : persistentDataPath, fileName)))
				new StbImageWriteSharp.ImageWriter().WritePng(new byte[Screen.width * Screen.height * 3], Screen.width, Screen.height, StbImageWriteSharp.ColorComponents.RedGreenBlue, stream);
		}

		/// <summary>A level asked for in a frame is loaded at its end, as in Unity.</summary>
		internal static void EndFrame()
		{
			string level = pendingLevel;
			pendingLevel = null;
			if (level != null) Player.LoadScene(level, pendingAdditive);
		}
	}

	public static class Screen
	{
		/// <summary>
		/// The size comes from UNITY_SCREEN as WIDTHxHEIGHT, or 1280x720 when it is unset; Unity
		/// gives the real display size.
		/// </summary>
		static int Size(int index)
		{
			string s = Environment.GetEnvironmentVariable("UNITY_SCREEN");
			return int.Parse((string.IsNullOrEmpty(s) ? "1280x720" : s).Split('x')[index]);
		}

		public static int width { get { return Size(0); } }
		public static int height { get { return Size(1); } }
		public static int sleepTimeout { get; set; }
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
	}

	public static class SystemInfo
	{
		/// <summary>Made once and kept in $UNITY_DATA.</summary>
		public static string deviceUniqueIdentifier
		{
			get
			{
				string path = Path.Combine(Application.dataFolder, "device-id");
				if (!File.Exists(path)) File.WriteAllText(path, Guid.NewGuid().ToString("N"));
				return File.ReadAllText(path).Trim();
			}
		}
	}

	public static class Handheld
	{
		internal static bool indicator;

		public static void StartActivityIndicator() { indicator = true; }
		public static void StopActivityIndicator() { indicator = false; }
	}

	public class TextAsset : Object
	{
		public string text { get; internal set; }
		public byte[] bytes { get; internal set; }
	}

	/// <summary>Reads src/Resources, copied beside the program: text files as TextAsset, PNG and JPG images as Texture2D, prefabs (GameObject JSON, as in bundles) as GameObject.</summary>
	public static class Resources
	{
		/// <summary>
		/// Only these three exact types are found, so asking for Object or another base type gives
		/// null here, while Unity returns any asset at that path whose type derives from the one
		/// asked for.
		/// </summary>
		public static Object Load(string path, Type type)
		{
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
			if (type == typeof(TextAsset) && File.Exists(file + ".txt"))
				return new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file + ".txt") };
			string image = new[] { ".png", ".jpg" }.Select(e => file + e).FirstOrDefault(File.Exists);
			if (type == typeof(Texture2D) && image != null)
			{
				Texture2D texture = new Texture2D(2, 2) { name = Path.GetFileName(path) };
				return texture.LoadImage(File.ReadAllBytes(image)) ? texture : null;
			}
			if (type == typeof(GameObject) && File.Exists(file + ".prefab"))
			{
				string name = Path.GetFileName(path);
				byte[] bundle = Encoding.UTF8.GetBytes("{\"mainAsset\":\"" + name + "\",\"assets\":{\"" + name + "\":" + File.ReadAllText(file + ".prefab") + "}}");
				return AssetBundle.Read(bundle, file).mainAsset;
			}
			return null;
		}

		/// <summary>The assets of that type in a folder, by file name.</summary>
		public static Object[] LoadAll(string path, Type type)
		{
			string folder = Path.Combine(AppContext.BaseDirectory, "Resources", path);
			if (!Directory.Exists(folder)) return new Object[0];
			return Directory.GetFiles(folder).Select(Path.GetFileNameWithoutExtension).Distinct().OrderBy(n => n, StringComparer.Ordinal)
				.Select(n => Load(path + "/" + n, type)).Where(o => o != null).ToArray();
		}
	}
}
