// Plain stand-in for the Unity engine's player loop: the world of live objects, scene loading,
// cloning, destroying, script messages, coroutines, Invoke, time, input, log and random. The host
// (example/, tests/) drives it through Engine: register scene builders, set input, run frames,
// reset the world.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class Engine
	{
		class Routine { public MonoBehaviour owner; public IEnumerator it; public int frame; public double due; }
		class Timer { public MonoBehaviour owner; public string method; public double due; public float every; }

		static readonly List<GameObject> objects = new List<GameObject>();
		static List<GameObject> pending = new List<GameObject>();
		static readonly List<Routine> routines = new List<Routine>();
		static readonly List<Timer> timers = new List<Timer>();
		static readonly List<(Object obj, double due)> doomed = new List<(Object, double)>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static bool building;
		internal static int frame;
		internal static double now;
		internal static string activeScene;

		/// <summary>Exceptions thrown by scripts and written to standard error since the last reset.</summary>
		public static int Errors { get; private set; }

		// ---- host side ----

		public static void AddScene(string name, Action builder) => scenes[name] = builder;

		/// <summary>Buttons held and axis values for the frames that follow.</summary>
		public static void SetInput(IEnumerable<string> buttons, IDictionary<string, float> axes = null)
		{
			Input.held = new HashSet<string>(buttons);
			Input.axes = new Dictionary<string, float>(axes ?? new Dictionary<string, float>());
		}

		public static void SetPads(params string[] names) => Input.pads = names;

		/// <summary>Empties the world: every live object is destroyed without messages.</summary>
		public static void Reset()
		{
			foreach (GameObject go in objects.ToArray())
				Kill(go, true);
			objects.Clear();
			pending.Clear();
			routines.Clear();
			timers.Clear();
			doomed.Clear();
			scenes.Clear();
			Physics.touching.Clear();
			building = false;
			frame = 0;
			now = 0;
			Errors = 0;
			activeScene = null;
			SetInput(new string[0]);
			Input.was = new HashSet<string>();
			Input.pads = new string[0];
			Random.rng = new System.Random(1);
		}

		/// <summary>One frame: Start, FixedUpdate, physics, Update, coroutines and Invoke, LateUpdate, destroys.</summary>
		public static void Step()
		{
			frame++;
			now = frame * (double)Time.deltaTime;
			foreach (MonoBehaviour mb in Behaviours())
				if (mb.isOn && !mb.started)
				{
					mb.started = true;
					Send(mb, "Start");
				}
			Broadcast("FixedUpdate");
			Physics.Step();
			Broadcast("Update");
			foreach (Routine r in routines.ToArray())
			{
				if (!Alive(r.owner))
					routines.Remove(r);
				else if (frame >= r.frame && now >= r.due - 1e-6 && !Advance(r))
					routines.Remove(r);
			}
			foreach (Timer t in timers.ToArray())
			{
				if (t.owner.destroyed)
					timers.Remove(t);
				else if (now >= t.due - 1e-6)
				{
					Send(t.owner, t.method);
					if (t.every > 0)
						t.due += t.every;
					else
						timers.Remove(t);
				}
			}
			Broadcast("LateUpdate");
			foreach (var d in doomed.ToArray())
				if (now >= d.due - 1e-6)
				{
					doomed.Remove(d);
					Dispose(d.obj);
				}
			Input.was = Input.held;
		}

		// ---- the world ----

		internal static IEnumerable<T> Live<T>() =>
			objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToList();

		static List<MonoBehaviour> Behaviours() => objects.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();

		static void Broadcast(string message)
		{
			foreach (MonoBehaviour mb in Behaviours())
				if (mb.isOn && mb.started)
					Send(mb, message);
		}

		static bool Alive(MonoBehaviour mb) => !mb.destroyed && mb.gameObject.live && mb.gameObject.activeInHierarchy;

		// A GameObject made while a scene is built joins that scene; any other is an asset.
		internal static void Made(GameObject go)
		{
			if (building)
				pending.Add(go);
		}

		static void GoLive(List<GameObject> made)
		{
			foreach (GameObject go in made)
			{
				go.live = true;
				objects.Add(go);
			}
			foreach (GameObject go in made)
				Sync(go);
		}

		// Awake on first activation, then OnEnable or OnDisable so that each behaviour's messages
		// follow whether it is live, active and enabled.
		internal static void Sync(MonoBehaviour mb)
		{
			GameObject go = mb.gameObject;
			bool on = !mb.destroyed && go.live && go.activeInHierarchy;
			if (on && !mb.awoken)
			{
				mb.awoken = true;
				Send(mb, "Awake");
			}
			on = on && mb.enabled && mb.awoken;
			if (on != mb.isOn)
			{
				mb.isOn = on;
				Send(mb, on ? "OnEnable" : "OnDisable");
			}
		}

		static void Sync(GameObject go)
		{
			foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToArray())
				Sync(mb);
		}

		internal static void SyncTree(GameObject go)
		{
			Sync(go);
			foreach (Transform child in go.transform.children.ToArray())
				SyncTree(child.gameObject);
		}

		internal static Component Add(GameObject go, Type type)
		{
			var c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = go;
			go.components.Add(c);
			foreach (FieldInfo f in Serialized(type))
				if (f.GetValue(c) == null && (f.FieldType.IsArray || typeof(IList).IsAssignableFrom(f.FieldType)))
					f.SetValue(c, f.FieldType.IsArray ? Array.CreateInstance(f.FieldType.GetElementType(), 0) : Activator.CreateInstance(f.FieldType));
			if (c is MonoBehaviour mb)
				Sync(mb);
			return c;
		}

		static IEnumerable<FieldInfo> Serialized(Type type)
		{
			for (Type t = type; t != typeof(Object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsInitOnly)
						yield return f;
		}

		// ---- Instantiate ----

		internal static T Clone<T>(T original, Transform parent, Vector3? position = null, Quaternion rotation = default(Quaternion)) where T : Object
		{
			GameObject source = original as GameObject ?? (original as Component).gameObject;
			var map = new Dictionary<Object, Object>();
			var made = new List<GameObject>();
			GameObject copy = Copy(source, map, made);
			foreach (var pair in map)
				if (pair.Key is Component c)
					foreach (FieldInfo f in Serialized(c.GetType()))
						f.SetValue(pair.Value, Remap(f.GetValue(c), map));
			if (parent != null)
				copy.transform.Attach(parent);
			else
			{
				copy.transform.localPosition = position ?? source.transform.position;
				copy.transform.localRotation = position.HasValue ? rotation : source.transform.rotation;
			}
			if (!building)
				GoLive(made);
			return (T)map[original];
		}

		static GameObject Copy(GameObject source, Dictionary<Object, Object> map, List<GameObject> made)
		{
			var go = new GameObject(source.name) { tag = source.tag, layer = source.layer, activeSelf = source.activeSelf };
			made.Add(go);
			map[source] = go;
			map[source.transform] = go.transform;
			foreach (Component c in source.components.Skip(1))
			{
				var n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.gameObject = go;
				go.components.Add(n);
				map[c] = n;
			}
			foreach (Transform child in source.transform.children)
				Copy(child.gameObject, map, made).transform.Attach(go.transform);
			return go;
		}

		// References into the cloned hierarchy point at the copies, in fields, arrays and lists.
		static object Remap(object value, Dictionary<Object, Object> map)
		{
			if (value is Object o)
				return map.TryGetValue(o, out Object copy) ? copy : o;
			if (value is Array a)
			{
				Array r = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++)
					r.SetValue(Remap(a.GetValue(i), map), i);
				return r;
			}
			if (value is IList list)
			{
				var r = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list)
					r.Add(Remap(item, map));
				return r;
			}
			return value;
		}

		// ---- Destroy ----

		internal static void Destroy(Object obj, float t)
		{
			if (!ReferenceEquals(obj, null))
				doomed.Add((obj, now + t));
		}

		static void Dispose(Object obj)
		{
			if (obj.destroyed)
				return;
			if (obj is GameObject go)
			{
				Kill(go, false);
				return;
			}
			var c = (Component)obj;
			c.destroyed = true;
			c.gameObject.components.Remove(c);
			if (c is MonoBehaviour mb)
				Sync(mb);
		}

		// OnDisable on the active behaviours (unless quiet), then the object and its children leave.
		static void Kill(GameObject go, bool quiet)
		{
			var tree = new List<GameObject>();
			Collect(go, tree);
			foreach (GameObject n in tree)
				n.live = false;
			if (!quiet)
				foreach (GameObject n in tree)
					Sync(n);
			foreach (GameObject n in tree)
			{
				n.destroyed = true;
				foreach (Component c in n.components)
					c.destroyed = true;
				objects.Remove(n);
			}
			go.transform.Attach(null);
		}

		static void Collect(GameObject go, List<GameObject> into)
		{
			into.Add(go);
			foreach (Transform child in go.transform.children)
				Collect(child.gameObject, into);
		}

		// ---- scenes ----

		internal static void Load(string name, bool additive)
		{
			if (!scenes.TryGetValue(name, out Action build))
				throw new ArgumentException("Scene '" + name + "' is not registered with Engine.AddScene.");
			if (!additive)
			{
				foreach (GameObject go in objects.Where(o => o.transform.parent == null && !o.kept).ToArray())
					Kill(go, false);
				// Objects made by OnDisable while unloading go too.
				foreach (GameObject go in objects.Where(o => !Root(o).kept).ToArray())
					Kill(go, true);
				activeScene = name;
			}
			building = true;
			try
			{
				build();
			}
			finally
			{
				building = false;
			}
			List<GameObject> made = pending;
			pending = new List<GameObject>();
			GoLive(made);
		}

		static GameObject Root(GameObject go) => go.transform.parent == null ? go : Root(go.transform.parent.gameObject);

		// ---- messages, coroutines, Invoke ----

		internal static void Send(MonoBehaviour mb, string message, object arg = null)
		{
			Type type = mb.GetType();
			if (!methods.TryGetValue((type, message), out MethodInfo m))
			{
				for (Type t = type; m == null && t != typeof(MonoBehaviour); t = t.BaseType)
					m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(x => x.Name == message);
				methods[(type, message)] = m;
			}
			if (m == null)
				return;
			try
			{
				m.Invoke(mb, m.GetParameters().Length == 0 ? null : new[] { arg });
			}
			catch (TargetInvocationException e)
			{
				Report(e.InnerException);
			}
		}

		static void Report(Exception e)
		{
			Errors++;
			Console.Error.WriteLine(e);
		}

		internal static void StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			var r = new Routine { owner = owner, it = routine };
			if (Advance(r))
				routines.Add(r);
		}

		// Runs the routine to its next yield; false when it has ended.
		static bool Advance(Routine r)
		{
			try
			{
				if (!r.it.MoveNext())
					return false;
			}
			catch (Exception e)
			{
				Report(e);
				return false;
			}
			r.frame = frame + 1;
			r.due = r.it.Current is WaitForSeconds w ? now + w.seconds : 0;
			return true;
		}

		internal static void Later(MonoBehaviour owner, string method, float time, float every) =>
			timers.Add(new Timer { owner = owner, method = method, due = now + time, every = every });

		internal static void Cancel(MonoBehaviour owner, string method) => timers.RemoveAll(t => t.owner == owner && t.method == method);
	}

	public static class Time
	{
		public static float deltaTime => 0.02f;
		public static float time => (float)Engine.now;
	}

	public static class Input
	{
		internal static HashSet<string> held = new HashSet<string>(), was = new HashSet<string>();
		internal static Dictionary<string, float> axes = new Dictionary<string, float>();
		internal static string[] pads = new string[0];

		public static bool GetButtonDown(string buttonName) => held.Contains(buttonName) && !was.Contains(buttonName);
		public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float v) ? v : 0f;
		public static bool anyKeyDown => held.Any(b => !was.Contains(b));
		public static string[] GetJoystickNames() => (string[])pads.Clone();
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
	}

	public static class Random
	{
		internal static System.Random rng = new System.Random(1);

		public static int Range(int min, int max) => min < max ? rng.Next(min, max) : min;
		public static float Range(float min, float max) => min + (float)rng.NextDouble() * (max - min);
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single, Additive }

	public struct Scene
	{
		public string name { get; internal set; }
	}

	public static class SceneManager
	{
		public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) =>
			Engine.Load(sceneName, mode == LoadSceneMode.Additive);

		public static Scene GetSceneByName(string name) => new Scene { name = name };

		public static bool SetActiveScene(Scene scene)
		{
			Engine.activeScene = scene.name;
			return true;
		}
	}
}
