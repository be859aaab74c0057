// Stand-in for the Unity engine (UnityEngine): time, settings, input, screen, scenes and resources.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float timeScale = 1;
	}

	public static class PlayerPrefs
	{
		/// <summary>
		/// Values live only in this dictionary for the life of the process, unlike Unity, whose
		/// PlayerPrefs saves them to disk so they survive a restart.
		/// </summary>
		static readonly Dictionary<string, object> values = new Dictionary<string, object>();
		static T Get<T>(string key, T defaultValue) { object v; return values.TryGetValue(key, out v) && v is T ? (T)v : defaultValue; }
		public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }
		public static float GetFloat(string key, float defaultValue = 0) { return Get(key, defaultValue); }
		public static string GetString(string key, string defaultValue = "") { return Get(key, defaultValue); }
		public static void SetInt(string key, int value) { values[key] = value; }
		public static void SetFloat(string key, float value) { values[key] = value; }
		public static void SetString(string key, string value) { values[key] = value; }
		public static void DeleteAll() { values.Clear(); }
	}

	public static class Input
	{
		internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		internal static bool mouseDown;
		public static Vector3 mousePosition { get; internal set; }
		public static float GetAxis(string axisName) { float v; return axes.TryGetValue(axisName, out v) ? v : 0; }
		/// <summary>
		/// Only button 0 can ever report a press in this stub, unlike Unity, which also reports the
		/// right and middle buttons (1 and 2).
		/// </summary>
		public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
	}

	public static class Screen
	{
		public static int width = 1280;
		public static int height = 720;
	}

	public enum DeviceType { Unknown, Handheld, Console, Desktop }
	public static class SystemInfo { public static DeviceType deviceType { get; internal set; } = DeviceType.Desktop; }

	public enum CursorLockMode { None, Locked, Confined }
	public static class Cursor
	{
		public static bool visible = true;
		public static CursorLockMode lockState;
	}

	public static class Debug { public static void Log(object message) { Console.WriteLine(message); } }

	public static class RenderSettings
	{
		public static Color fogColor;
		public static float fogStartDistance, fogEndDistance;
	}

	public static class AudioListener { public static bool pause; }

	public static class Application
	{
		public static int loadedLevel { get { return Engine.loadedLevel; } }
		public static string loadedLevelName { get { return Engine.loadedLevel < 0 ? "" : Host.Scenes[Engine.loadedLevel].Key; } }
		// Loads at the end of the frame, as Unity does.
		public static void LoadLevel(int index) { Engine.pendingLevel = index; }
		public static void LoadLevel(string name) { LoadLevel(Host.Scenes.FindIndex(s => s.Key == name)); }
	}

	public static class Resources
	{
		public static Object Load(string path) { Object o; return Engine.assets.TryGetValue(path, out o) ? o : null; }
		// Art that the host left out comes back as a blank placeholder named after its path.
		public static Object Load(string path, Type type)
		{
			Object o = Load(path);
			if (o != null && type.IsInstanceOfType(o)) return o;
			if (type == typeof(Texture)) type = typeof(Texture2D);
			if (type != typeof(Sprite) && type != typeof(Texture2D) && type != typeof(AudioClip)) return null;
			o = type == typeof(Texture2D) ? new Texture2D(4, 4) : (Object)Activator.CreateInstance(type);
			o.name = path;
			Engine.assets[path] = o;
			return o;
		}
		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
		/// <summary>
		/// Does nothing here, unlike Unity, which frees unreferenced assets and returns an
		/// AsyncOperation.
		/// </summary>
		public static void UnloadUnusedAssets() { }
	}
}

namespace UnityEngine.SceneManagement
{
	// Stand-in for Unity's scene manager, which a script names; the scripts load scenes through Application.
	public static class SceneManager { }
}
