// Stand-in for the Unity engine's player loop (not Unity's code): the object registry, scene loading,
// messages found by reflection, coroutines and the frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public const float FrameTime = 0.02f;
		static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Object> destroyQueue = new List<Object>();
		internal static readonly List<KeyValuePair<Object, float>> delayedDestroys = new List<KeyValuePair<Object, float>>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static string levelToLoad;
		static bool holdAwake;
		internal static int frame;
		internal static float time, realTime, fixedAccumulator;

		/// <summary>Where log lines, opened addresses and scene loads go.</summary>
		public static Action<string> Output = Console.WriteLine;
		public static bool QuitRequested;
		public static bool IsEditor;
		public static RuntimePlatform Platform = RuntimePlatform.LinuxPlayer;
		public static string LoadedLevel = "";

		public static void RegisterScene(string name, Action builder) { scenes[name] = builder; }

		/// <summary>Clears every object and the clock, for a new run in the same process.</summary>
		public static void Reset()
		{
			foreach (var go in objects) Kill(go);
			objects.Clear(); destroyQueue.Clear(); delayedDestroys.Clear();
			levelToLoad = null; LoadedLevel = ""; QuitRequested = false;
			frame = 0; time = realTime = fixedAccumulator = 0;
			Time.timeScale = 1;
			Input.Reset(); GUI.Reset(); PlayerPrefs.Reset();
		}

		internal static void Register(GameObject go) { objects.Add(go); }
		public static IEnumerable<GameObject> LiveObjects() { return objects.Where(g => !g.destroyed).ToList(); }
		static IEnumerable<MonoBehaviour> Behaviours()
		{
			return LiveObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(b => !b.destroyed).ToList();
		}

		internal static MethodInfo FindMethod(Type type, string name)
		{
			if (methods.TryGetValue((type, name), out var m)) return m;
			for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(x => x.Name == name);
			return methods[(type, name)] = m;
		}

		/// <summary>Sends a message to one behaviour; an exception is printed and the frame goes on.</summary>
		public static object Send(MonoBehaviour b, string message, params object[] args)
		{
			var m = FindMethod(b.GetType(), message);
			if (m == null || b.destroyed) return null;
			try { return m.Invoke(b, m.GetParameters().Length == 0 ? null : args); }
			catch (TargetInvocationException e) { Output(e.InnerException.ToString()); return null; }
		}
		public static void SendToObject(GameObject go, string message, params object[] args)
		{
			if (go == null || !go.activeInHierarchy) return;
			foreach (var b in go.components.OfType<MonoBehaviour>().ToList()) Send(b, message, args);
		}

		internal static void Awake(Component c)
		{
			if (holdAwake || !(c is MonoBehaviour b) || b.awoken || !c.gameObject.activeInHierarchy) return;
			b.awoken = true;
			Send(b, "Awake");
		}
		internal static void AwakeTree(GameObject go)
		{
			if (holdAwake || !go.activeInHierarchy) return;
			foreach (var c in go.components.ToList()) Awake(c);
			foreach (Transform child in go.transform) AwakeTree(child.gameObject);
		}

		/// <summary>Loads a scene at once: what the player does at its start.</summary>
		public static void LoadScene(string name)
		{
			foreach (var go in LiveObjects().Where(g => g.transform.parent == null && !g.keepOnLoad)) Kill(go);
			objects.RemoveAll(g => g.destroyed);
			LoadedLevel = name;
			Output("scene " + name);
			holdAwake = true;
			try
			{
				if (scenes.TryGetValue(name, out var build)) build();
				else Output("no scene named " + name);
			}
			finally { holdAwake = false; }
			foreach (var go in LiveObjects().Where(g => g.transform.parent == null)) AwakeTree(go);
		}
		internal static void RequestLoad(string name) { levelToLoad = name; }

		static void Kill(Object o)
		{
			if (o.destroyed) return;
			if (o is GameObject go)
			{
				foreach (Transform child in go.transform.children.ToList()) Kill(child.gameObject);
				foreach (var c in go.components) { c.destroyed = true; if (c is MonoBehaviour mb) mb.StopAllCoroutines(); }
				go.destroyed = true;
				go.transform.SetParentRaw(null);
			}
			else if (o is Component c)
			{
				c.destroyed = true;
				c.gameObject.components.Remove(c);
				if (c is MonoBehaviour mb) mb.StopAllCoroutines();
			}
			else o.destroyed = true;
		}

		/// <summary>Runs one frame of 0.02 s.</summary>
		public static void RunFrame()
		{
			frame++;
			realTime += FrameTime;
			Input.BeginFrame();
			float delta = FrameTime * Time.timeScale;
			time += delta;
			Time.deltaTime = delta;

			foreach (var b in Behaviours())
			{
				if (b.started || !b.awoken || !b.enabled) continue;
				b.started = true;
				if (Send(b, "Start") is IEnumerator routine) b.StartCoroutine(routine);
			}

			if (Time.timeScale > 0)
			{
				fixedAccumulator += delta;
				while (fixedAccumulator >= Time.fixedDeltaTime - 1e-6f)
				{
					fixedAccumulator -= Time.fixedDeltaTime;
					Time.deltaTime = Time.fixedDeltaTime;
					foreach (var b in Behaviours()) if (b.enabled && b.started) Send(b, "FixedUpdate");
					Physics.Step(Time.fixedDeltaTime);
				}
				Time.deltaTime = delta;
			}

			foreach (var b in Behaviours()) if (b.enabled && b.started) Send(b, "Update");
			var hovered = Physics.UnderMouse();
			if (hovered != null) foreach (var b in hovered.gameObject.components.OfType<MonoBehaviour>().Where(m => m.started).ToList()) Send(b, "OnMouseOver");

			ResumeCoroutines(false);

			GUI.BeginFrame();
			foreach (var b in Behaviours()) if (b.enabled && b.started) { GUI.BeginBehaviour(); Send(b, "OnGUI"); }
			GUI.EndFrame();

			ResumeCoroutines(true);

			DestroyQueued();
			if (levelToLoad != null)
			{
				string name = levelToLoad;
				levelToLoad = null;
				LoadScene(name);
			}
		}

		/// <summary>Objects destroyed go at the end of the frame, as Unity's delayed destroy does.</summary>
		static void DestroyQueued()
		{
			foreach (var d in delayedDestroys.Where(d => d.Value <= time).ToList()) { delayedDestroys.Remove(d); Object.Destroy(d.Key); }
			foreach (var o in destroyQueue.ToList()) Kill(o);
			destroyQueue.Clear();
			objects.RemoveAll(g => g.destroyed);
		}

		static void ResumeCoroutines(bool endOfFrame)
		{
			foreach (var b in LiveObjects().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList())
				foreach (var co in b.coroutines.ToList())
				{
					if (co.done) continue;
					if (!b.gameObject.activeInHierarchy || b.destroyed) { co.done = true; continue; }
					if ((co.waitingOn is WaitForEndOfFrame) != endOfFrame) continue;
					if (Ready(co)) Step(co);
				}
			foreach (var b in LiveObjects().SelectMany(g => g.components.OfType<MonoBehaviour>()))
				b.coroutines.RemoveAll(c => c.done);
		}

		static bool Ready(Coroutine co)
		{
			switch (co.waitingOn)
			{
				case WaitForEndOfFrame _: return true;
				case WaitForSeconds _: return time >= co.resumeTime;
				case Coroutine inner: return inner.done;
				case WWW www: return www.isDone && co.yieldFrame < frame;
				default: return co.yieldFrame < frame;
			}
		}

		/// <summary>Runs a coroutine up to its next yield.</summary>
		internal static void Step(Coroutine co)
		{
			while (co.routine.Count > 0)
			{
				bool more;
				try { more = co.routine.Peek().MoveNext(); }
				catch (Exception e) { Output(e.ToString()); more = false; co.routine.Clear(); }
				if (!more) { if (co.routine.Count > 0) co.routine.Pop(); continue; }
				object y = co.routine.Peek().Current;
				if (y is IEnumerator nested) { co.routine.Push(nested); continue; }
				co.waitingOn = y;
				co.yieldFrame = frame;
				if (y is WaitForSeconds w) co.resumeTime = time + w.seconds;
				if (y is Coroutine inner && inner.done) continue;
				return;
			}
			co.done = true;
		}

		public static void Quit()
		{
			foreach (var b in Behaviours()) Send(b, "OnApplicationQuit");
			QuitRequested = true;
		}
	}
}
