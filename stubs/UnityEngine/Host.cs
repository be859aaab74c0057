// Stand-in for the Unity engine (UnityEngine): the engine's own loop and the host's side of it.
// Engine wakes, starts, updates and messages the scripts, clones and destroys objects and loads scenes
// as Unity does; Host is what the example and the tests use to stand for Unity itself: the build's
// scene list, assets at Resources paths, frames, input, pause and a full reset.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		public static readonly List<KeyValuePair<string, Action>> Scenes = new List<KeyValuePair<string, Action>>();
		// Script exceptions, logged as Unity logs them while the frame goes on.
		public static readonly List<string> Errors = new List<string>();
		internal static event Action FrameStart, FrameEnd, Cleared;

		public static IEnumerable<GameObject> Objects { get { return Engine.Live(); } }
		public static void AddScene(string name, Action build) { Scenes.Add(new KeyValuePair<string, Action>(name, build)); }

		// Runs build with waking held back, as a scene or a prefab is made whole before its scripts wake.
		public static void Build(Action build)
		{
			Engine.building++;
			try { build(); }
			finally { Engine.building--; }
			if (Engine.building == 0)
			{
				foreach (GameObject g in Engine.Live().Where(g => g.transform.parent == null && g.activeInHierarchy).ToList()) Engine.Wake(g);
			}
		}

		// A GameObject put here becomes a prefab: out of the scene, cloned by Instantiate.
		public static void Put(string path, Object asset)
		{
			GameObject go = asset as GameObject;
			if (go != null)
			{
				foreach (Transform t in go.transform.Tree()) { t.gameObject.inScene = false; Engine.objects.Remove(t.gameObject); }
			}
			Engine.assets[path] = asset;
		}

		// Starts the game on a scene; the first scene gets no OnLevelWasLoaded, as in Unity.
		public static void LoadLevel(string name) { Engine.LoadNow(Scenes.FindIndex(s => s.Key == name), false); }

		public static void Frame(float deltaTime = 0.02f)
		{
			Time.deltaTime = deltaTime * Time.timeScale;
			Time.time += Time.deltaTime;
			if (FrameStart != null) FrameStart();
			List<Behaviour> live = Engine.Behaviours().ToList();
			foreach (Behaviour b in live.Where(b => !b.started))
			{
				if (Engine.Running(b)) { b.started = true; Engine.Call(b, "Start"); }
			}
			// FixedUpdate runs once in every frame, whatever deltaTime is, while Unity runs it on
			// a fixed timestep, zero or several times in a frame.
			foreach (Behaviour b in live) { if (b.started && Engine.Running(b)) Engine.Call(b, "FixedUpdate"); }
			foreach (Behaviour b in live) { if (b.started && Engine.Running(b)) Engine.Call(b, "Update"); }
			foreach (Behaviour b in live) { if (b.started && Engine.Running(b)) Engine.Call(b, "LateUpdate"); }
			if (FrameEnd != null) FrameEnd();
			Input.mouseDown = false;
			if (Engine.pendingLevel >= 0) Engine.LoadNow(Engine.pendingLevel);
		}

		public static void Run(float seconds, float deltaTime = 0.1f)
		{
			for (float t = 0; t < seconds - 0.0001f; t += deltaTime) Frame(deltaTime);
		}

		public static void SetAxis(string axis, float value) { Input.axes[axis] = value; }
		public static void Click(Vector3 point) { Input.mousePosition = point; Input.mouseDown = true; }
		public static void Pause(bool paused) { Broadcast("OnApplicationPause", paused, true); }
		public static DeviceType deviceType { get { return SystemInfo.deviceType; } set { SystemInfo.deviceType = value; } }

		// Sends a message to every script on an active object, as the engine and networking callbacks do.
		public static void Broadcast(string message, object value = null, bool withValue = false)
		{
			foreach (Component c in Engine.Live().Where(g => g.activeInHierarchy).SelectMany(g => g.components).ToList())
			{
				if (!c.destroyed && c.gameObject.activeInHierarchy) Engine.Call(c, message, value, withValue);
			}
		}

		public static void Reset()
		{
			foreach (GameObject g in Engine.objects) g.destroyed = true;
			Engine.objects.Clear();
			Engine.assets.Clear();
			Engine.loggedErrors.Clear();
			Engine.pendingLevel = -1;
			Engine.loadedLevel = -1;
			Scenes.Clear();
			Errors.Clear();
			PlayerPrefs.DeleteAll();
			Input.axes.Clear();
			Input.mouseDown = false;
			Time.time = 0;
			Time.timeScale = 1;
			SystemInfo.deviceType = DeviceType.Desktop;
			Cursor.visible = true;
			Cursor.lockState = CursorLockMode.None;
			RenderTexture.active = null;
			AudioListener.pause = false;
			if (Cleared != null) Cleared();
		}
	}

	static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
		internal static readonly HashSet<string> loggedErrors = new HashSet<string>();
		internal static int building, pendingLevel = -1, loadedLevel = -1;
		static readonly Dictionary<string, MethodInfo[]> methods = new Dictionary<string, MethodInfo[]>();

		internal static IEnumerable<GameObject> Live() { return objects.Where(g => !g.destroyed).ToList(); }
		internal static IEnumerable<Behaviour> Behaviours() { return Live().SelectMany(g => g.components.OfType<Behaviour>()); }
		internal static bool Running(Behaviour b) { return !b.destroyed && b.enabled && b.gameObject.activeInHierarchy; }

		internal static void Wake(GameObject root)
		{
			if (building > 0 || !root.inScene) return;
			foreach (Transform t in root.transform.Tree())
			{
				foreach (Component c in t.gameObject.components.ToList())
				{
					if (!c.awoken && !c.destroyed && t.gameObject.activeInHierarchy) { c.awoken = true; Call(c, "Awake"); }
				}
			}
		}

		// Finds a message by name whatever its access, with or without its one parameter.
		internal static void Call(Component c, string message, object value = null, bool withValue = false)
		{
			string key = c.GetType().FullName + "." + message;
			MethodInfo[] found;
			if (!methods.TryGetValue(key, out found))
			{
				List<MethodInfo> list = new List<MethodInfo>();
				for (Type t = c.GetType(); t != null && list.Count == 0; t = t.BaseType)
				{
					list.AddRange(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.Where(m => m.Name == message && m.GetParameters().Length <= 1));
				}
				methods[key] = found = list.ToArray();
			}
			if (found.Length == 0) return;
			MethodInfo method = found.FirstOrDefault(m => m.GetParameters().Length == (withValue ? 1 : 0)) ?? found[0];
			ParameterInfo[] ps = method.GetParameters();
			object[] args = ps.Length == 0 ? null : new object[] { value ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) };
			Invoke(c, method, args);
		}

		internal static object Invoke(Component c, MethodInfo method, object[] args)
		{
			try { return method.Invoke(c, args); }
			catch (TargetInvocationException e)
			{
				string text = c.GetType().Name + "." + method.Name + ": " + e.InnerException.GetType().Name + ": " + e.InnerException.Message;
				Host.Errors.Add(text);
				if (loggedErrors.Add(text)) Console.Error.WriteLine(text + "\n" + e.InnerException.StackTrace);
				return null;
			}
		}

		internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation, Action<GameObject> beforeWake)
		{
			GameObject source = original as GameObject ?? (original is Component ? ((Component)original).gameObject : null);
			if (source == null)
			{
				Object copy = (Object)System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(original.GetType());
				foreach (FieldInfo f in Fields(original.GetType(), typeof(object))) f.SetValue(copy, f.GetValue(original));
				return copy;
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject clone = CloneTree(source, null, map);
			foreach (KeyValuePair<Object, Object> pair in map.Where(p => p.Key is Component && !(p.Key is Transform)))
			{
				// Every instance field is copied, private and unserialized ones too, while Unity's
				// clone carries only serialized fields and leaves the others at their initial
				// values.
				foreach (FieldInfo f in Fields(pair.Key.GetType(), typeof(Component))) f.SetValue(pair.Value, Remap(f.GetValue(pair.Key), map));
			}
			clone.name = source.name + "(Clone)";
			if (position.HasValue) clone.transform.position = position.Value;
			if (rotation.HasValue) clone.transform.rotation = rotation.Value;
			if (beforeWake != null) beforeWake(clone);
			if (clone.activeInHierarchy) Wake(clone);
			return original is Component ? map[original] : clone;
		}

		static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(source.name) { tag = source.tag, isStatic = source.isStatic };
			if (!source.activeSelf) go.SetActive(false);
			map[source] = go;
			map[source.transform] = go.transform;
			go.transform.SetParentRaw(parent);
			go.transform.localPosition = source.transform.localPosition;
			go.transform.localRotation = source.transform.localRotation;
			go.transform.localScale = source.transform.localScale;
			foreach (Component c in source.components.Where(c => !(c is Transform)))
			{
				Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
				go.Attach(copy);
				map[c] = copy;
			}
			foreach (Transform child in source.transform.children) CloneTree(child.gameObject, go.transform, map);
			return go;
		}

		static IEnumerable<FieldInfo> Fields(Type type, Type stop)
		{
			for (Type t = type; t != null && t != stop && t != typeof(Object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) yield return f;
			}
		}

		// Values are copied; references into the original's hierarchy point at the clone's own,
		// and lists and arrays are copied as Unity's serializer does.
		static object Remap(object value, Dictionary<Object, Object> map)
		{
			Object o = value as Object;
			if (!ReferenceEquals(o, null)) { Object mapped; return map.TryGetValue(o, out mapped) ? mapped : o; }
			Array array = value as Array;
			if (array != null)
			{
				Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++) copy.SetValue(Remap(array.GetValue(i), map), i);
				return copy;
			}
			IList list = value as IList;
			if (list != null && value.GetType().IsGenericType)
			{
				IList copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list) copy.Add(Remap(item, map));
				return copy;
			}
			return value;
		}

		/// <summary>
		/// Takes effect at once and calls no OnDestroy or OnDisable, while Unity destroys at the
		/// end of the frame and sends those messages.
		/// </summary>
		internal static void Destroy(Object o)
		{
			if (ReferenceEquals(o, null) || o.destroyed) return;
			Component component = o as Component;
			if (component != null)
			{
				component.destroyed = true;
				component.gameObject.components.Remove(component);
				return;
			}
			GameObject go = o as GameObject;
			if (go == null) { o.destroyed = true; return; }
			foreach (Transform t in go.transform.Tree().ToList())
			{
				t.gameObject.destroyed = true;
				foreach (Component c in t.gameObject.components) c.destroyed = true;
				objects.Remove(t.gameObject);
			}
			go.transform.SetParentRaw(null);
		}

		internal static void LoadNow(int level, bool announce = true)
		{
			pendingLevel = -1;
			foreach (GameObject g in Live().Where(g => g.transform.parent == null && !g.keep).ToList()) Destroy(g);
			loadedLevel = level;
			Host.Build(Host.Scenes[level].Value);
			if (announce) Host.Broadcast("OnLevelWasLoaded", level, true);
		}
	}
}
