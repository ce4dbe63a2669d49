// Stand-in for Unity's player loop: the scene's objects, script messages, coroutines, Invoke, destroys and the frame order.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	internal static class Engine
	{
		internal class Invocation
		{
			internal MonoBehaviour owner;
			internal string method;
			internal float due, repeat;
		}

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		internal static bool loading, makingAssets;
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

		/// <summary>A new process: whatever the last run left is gone.</summary>
		internal static void Reset()
		{
			foreach (GameObject go in objects)
			{
				go.destroyed = true;
				foreach (Component c in go.components) c.destroyed = true;
			}
			objects.Clear();
			destroyQueue.Clear();
			coroutines.Clear();
			invokes.Clear();
			loading = false;
			Time.frameCount = 0;
			Random.Reset();
		}

		internal static Component Create(Type type)
		{
			return (Component)Activator.CreateInstance(type, true);
		}

		internal static Type FindType(string name)
		{
			Type type;
			if (!types.TryGetValue(name, out type))
			{
				type = AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => { try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null).ToArray(); } })
					.FirstOrDefault(t => t.Name == name && typeof(Component).IsAssignableFrom(t));
				types[name] = type;
			}
			return type;
		}

		/// <summary>A script method by name, private ones and those of base scripts too.</summary>
		internal static MethodInfo Method(Type type, string name)
		{
			string key = type.FullName + ":" + name;
			MethodInfo m;
			if (!methods.TryGetValue(key, out m))
			{
				for (Type t = type; m == null && t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
					m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.Where(x => x.Name == name && x.GetParameters().Length <= 1).OrderBy(x => x.GetParameters().Length).FirstOrDefault();
				methods[key] = m;
			}
			return m;
		}

		/// <summary>Calls a script method by name as Unity does: errors are logged, a returned IEnumerator runs as a coroutine.</summary>
		internal static bool Call(MonoBehaviour mb, string name, object value = null)
		{
			MethodInfo m = Method(mb.GetType(), name);
			if (m == null) return false;
			try
			{
				ParameterInfo[] p = m.GetParameters();
				object[] args = p.Length == 0 ? null : new[] { Convert(value, p[0].ParameterType) };
				IEnumerator routine = m.Invoke(mb, args) as IEnumerator;
				if (routine != null) mb.StartCoroutine(routine);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
			}
			return true;
		}

		static object Convert(object value, Type type)
		{
			if (value == null || type.IsInstanceOfType(value) || !(value is IConvertible) || !typeof(IConvertible).IsAssignableFrom(type)) return value;
			return System.Convert.ChangeType(value, type, System.Globalization.CultureInfo.InvariantCulture);
		}

		internal static bool Send(GameObject go, string name, object value)
		{
			bool received = false;
			if (go.activeInHierarchy)
				foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToArray())
					if (mb) received |= Call(mb, name, value);
			return received;
		}

		/// <summary>Awake, then OnEnable, for each script of the tree that is active and not yet awake.</summary>
		internal static void Wake(GameObject go)
		{
			foreach (GameObject g in go.Tree(false).ToArray())
				foreach (Component c in g.components.ToArray())
					Wake(c);
		}

		internal static void Wake(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (!c.engineAwake)
			{
				c.engineAwake = true;
				if (mb != null) Call(mb, "Awake");
			}
			if (mb && mb.enabled && mb.gameObject.activeInHierarchy) Call(mb, "OnEnable");
			Animation animation = c as Animation;
			if (animation != null && animation.enabled && animation.playAutomatically && animation.clip != null && c.gameObject.activeInHierarchy && !animation.isPlaying)
				animation.Play();
		}

		/// <summary>Deactivation: OnDisable for the enabled scripts of the tree, and their coroutines stop.</summary>
		internal static void Sleep(GameObject go)
		{
			foreach (GameObject g in go.Tree(true).ToArray())
				foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToArray())
				{
					if (mb.engineAwake && mb.enabled) Call(mb, "OnDisable");
					mb.StopAllCoroutines();
				}
		}

		internal static void DestroyNow(Object o)
		{
			if (!Object.Alive(o)) return;
			GameObject go = o as GameObject;
			Component c = o as Component;
			// A Transform goes through none of the branches below and is left alone with no
			// message; Unity also refuses to destroy a Transform, but it logs an error when asked
			// to.
			if (go != null)
			{
				foreach (GameObject g in go.Tree(true).Reverse().ToArray())
				{
					foreach (Component part in g.components.ToArray()) Remove(part);
					g.destroyed = true;
					objects.Remove(g);
				}
				if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
			}
			else if (c != null && !(c is Transform))
			{
				Remove(c);
				c.gameObject.components.Remove(c);
			}
			else if (c == null) o.destroyed = true;
		}

		static void Remove(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null && mb.engineAwake)
			{
				if (mb.enabled && mb.gameObject.activeInHierarchy) Call(mb, "OnDisable");
				Call(mb, "OnDestroy");
			}
			c.destroyed = true;
			coroutines.RemoveAll(r => r.owner == c);
			invokes.RemoveAll(i => i.owner == c);
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine { owner = owner, routine = routine };
			coroutines.Add(co);
			Step(co);
			return co;
		}

		/// <summary>Runs a coroutine to its next yield and notes what it waits for.</summary>
		static void Step(Coroutine co)
		{
			bool more;
			try
			{
				more = co.routine.MoveNext();
			}
			catch (Exception e)
			{
				Debug.LogException(e);
				more = false;
			}
			if (!more)
			{
				co.done = true;
				coroutines.Remove(co);
				return;
			}
			object w = co.routine.Current;
			WaitForSeconds seconds = w as WaitForSeconds;
			co.waiting = seconds != null ? (object)(Time.time + seconds.seconds) : w;
			co.yieldFrame = Time.frameCount;
		}

		static bool Ready(Coroutine co, bool endOfFrame)
		{
			if (co.waiting is WaitForEndOfFrame) return endOfFrame;
			if (endOfFrame) return false;
			if (co.waiting is float) return Time.time >= (float)co.waiting - 1e-4f;
			Coroutine inner = co.waiting as Coroutine;
			if (inner != null) return inner.done;
			WWW www = co.waiting as WWW;
			if (www != null) return www.isDone && Time.frameCount > co.yieldFrame;
			return Time.frameCount > co.yieldFrame;
		}

		static void RunCoroutines(bool endOfFrame)
		{
			foreach (Coroutine co in coroutines.ToArray())
				if (!co.done && co.owner && coroutines.Contains(co) && Ready(co, endOfFrame))
					Step(co);
		}

		/// <summary>The components of that type on active objects, in scene order.</summary>
		internal static T[] Components<T>()
		{
			return objects.Where(go => go.activeInHierarchy).SelectMany(go => go.components.OfType<T>()).ToArray();
		}

		static IEnumerable<MonoBehaviour> Scripts()
		{
			return Components<MonoBehaviour>();
		}

		static void Each(string message)
		{
			foreach (MonoBehaviour mb in Scripts())
				if (mb && mb.enabled && mb.engineStarted && mb.gameObject.activeInHierarchy)
					Call(mb, message);
		}

		/// <summary>One frame in Unity's order.</summary>
		internal static void Frame()
		{
			Time.frameCount++;
			foreach (MonoBehaviour mb in Scripts())
				if (mb && mb.engineAwake && !mb.engineStarted && mb.enabled && mb.gameObject.activeInHierarchy)
				{
					mb.engineStarted = true;
					Call(mb, "Start");
				}
			// FixedUpdate runs exactly once per frame here, while Unity runs it zero or more times
			// per frame, as many as its fixed timestep fits into the frame.
			Each("FixedUpdate");
			Each("Update");
			RunCoroutines(false);
			foreach (Invocation i in invokes.Where(i => Time.time >= i.due - 1e-4f).ToArray())
			{
				if (i.repeat > 0) i.due += i.repeat; else invokes.Remove(i);
				if (i.owner && !Call(i.owner, i.method))
					Debug.LogError("Trying to Invoke method: " + i.owner.GetType().Name + "." + i.method + " couldn't be called.");
			}
			Each("LateUpdate");
			Camera[] cameras = Components<Camera>().Where(c => c.enabled).ToArray();
			// Each message goes to every camera before the next message starts, so all cameras get
			// OnPreCull before any gets OnPreRender; Unity runs OnPreCull, OnPreRender and
			// OnPostRender for one camera before the next camera renders.
			foreach (string message in new[] { "OnPreCull", "OnPreRender", "OnPostRender" })
				foreach (Camera c in cameras)
					foreach (MonoBehaviour mb in c.gameObject.components.OfType<MonoBehaviour>().ToArray())
						if (mb && mb.enabled && mb.engineStarted) Call(mb, message);
			GUI.BeginFrame();
			foreach (MonoBehaviour mb in Scripts())
				if (mb && mb.enabled && mb.engineStarted && mb.gameObject.activeInHierarchy)
					GUI.Run(mb);
			RunCoroutines(true);
			foreach (KeyValuePair<Object, float> d in destroyQueue.Where(d => Time.time >= d.Value - 1e-4f).ToArray())
			{
				destroyQueue.Remove(d);
				DestroyNow(d.Key);
			}
			Input.EndFrame();
			Application.EndFrame();
		}
	}
}
