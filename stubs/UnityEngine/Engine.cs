// Stand-in for the Unity engine's player loop, scene loading and the static services the game's
// scripts call (Time, Debug, Resources, Application). Scenes (a name and the code that builds it)
// and assets (prefabs, clips) are registered here by name; Frame plays one frame of 1/60 s.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		private static List<GameObject> _roots = new List<GameObject>();
		private static HashSet<GameObject> _kept = new HashSet<GameObject>();
		private static Dictionary<string, Action> _scenes = new Dictionary<string, Action>();
		private static Dictionary<string, Object> _assets = new Dictionary<string, Object>();
		private static List<(MonoBehaviour target, string methodName, float time)> _invokes = new List<(MonoBehaviour, string, float)>();
		private static string _pendingScene;

		public static int FrameCount { get; private set; }
		public static string SceneName { get; private set; }

		public static void RegisterScene(string name, Action build)
		{
			_scenes[name] = build;
		}

		// a prefab stays out of the scene
		public static void RegisterAsset(string path, Object asset)
		{
			_assets[path] = asset;
			if (asset is GameObject prefab)
			{
				_roots.Remove(prefab);
			}
		}

		// destroys every object of the scene but those kept, then builds the named scene
		public static void LoadScene(string name)
		{
			DestroyScene();
			SceneName = name;
			_scenes[name]();
		}

		// destroys everything, kept objects too, for a fresh start
		public static void Reset()
		{
			_kept.Clear();
			_invokes.Clear();
			_pendingScene = null;
			SceneName = null;
			DestroyScene();
		}

		private static void DestroyScene()
		{
			foreach (GameObject root in _roots.ToArray())
			{
				if (!_kept.Contains(root))
				{
					_roots.Remove(root);
					root.Destroy();
				}
			}
		}

		// advances Time, runs pending Starts, then all Updates, then due Invokes, then a level load
		public static void Frame()
		{
			FrameCount ++;
			Time.deltaTime = 1f / 60f;
			Time.time = FrameCount / 60f;

			List<MonoBehaviour> pending;
			while ((pending = Behaviours().Where(b => !b._started).ToList()).Count > 0)
			{
				foreach (MonoBehaviour behaviour in pending)
				{
					behaviour._started = true;
					Call(behaviour, "Start");
				}
			}
			foreach (MonoBehaviour behaviour in Behaviours())
			{
				if (behaviour != null && behaviour.gameObject.activeInHierarchy)
				{
					Call(behaviour, "Update");
				}
			}
			foreach (var invoke in _invokes.Where(i => i.time <= Time.time).ToList())
			{
				_invokes.Remove(invoke);
				if (invoke.target != null)
				{
					Call(invoke.target, invoke.methodName);
				}
			}
			if (_pendingScene != null)
			{
				string name = _pendingScene;
				_pendingScene = null;
				LoadScene(name);
			}
		}

		// the active objects of the scene, depth first
		internal static IEnumerable<GameObject> SceneObjects()
		{
			return _roots.ToArray().SelectMany(root => root.ActiveTree());
		}

		private static List<MonoBehaviour> Behaviours()
		{
			return SceneObjects().SelectMany(gameObject => gameObject._components.OfType<MonoBehaviour>()).ToList();
		}

		// calls the method of that name, private ones and those of base classes too
		internal static void Call(MonoBehaviour behaviour, string methodName)
		{
			for (Type type = behaviour.GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
			{
				MethodInfo method = type.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, Type.EmptyTypes);
				if (method != null)
				{
					method.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, null, null);
					return;
				}
			}
		}

		internal static void AddRoot(GameObject gameObject) { _roots.Add(gameObject); }
		internal static void RemoveRoot(GameObject gameObject) { _roots.Remove(gameObject); }
		internal static void Keep(GameObject gameObject) { _kept.Add(gameObject); }
		internal static void AddInvoke(MonoBehaviour target, string methodName, float time) { _invokes.Add((target, methodName, time)); }
		internal static void LoadLevel(string name) { _pendingScene = name; }
		internal static Object Load(string path) { return _assets.TryGetValue(path, out Object asset) ? asset : null; }
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
		// game time in seconds
		public static float time { get; internal set; }
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}
	}

	public static class Resources
	{
		// the asset registered under that path, or null
		public static Object Load(string path)
		{
			return Engine.Load(path);
		}
	}

	public static class Application
	{
		// the scene is loaded at the end of this frame
		public static void LoadLevel(string name)
		{
			Engine.LoadLevel(name);
		}
	}
}
