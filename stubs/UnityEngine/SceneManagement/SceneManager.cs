// Stands in for the Unity engine: scenes. Scene files are not written here: loading a scene destroys the objects of
// the current scene except those kept with DontDestroyOnLoad, makes the named scene the active one, runs the builder
// the host registered (which makes the named scene's objects) and fires sceneLoaded.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
	public struct Scene : IEquatable<Scene>
	{
		internal int m_Handle;
		internal string m_Name;
		internal int m_BuildIndex;

		public string name
		{
			get { return m_Name; }
		}

		public string path
		{
			// The path is built from the name under a fixed folder, not taken from a scene asset
			// as in Unity.
			get { return m_Name == null ? null : "Assets/Scenes/" + m_Name + ".unity"; }
		}

		public int buildIndex
		{
			get { return m_BuildIndex; }
		}

		public bool isLoaded
		{
			get { return m_Handle != 0; }
		}

		public bool IsValid()
		{
			return m_Handle != 0;
		}

		public int rootCount
		{
			get { return GetRootGameObjects().Length; }
		}

		public GameObject[] GetRootGameObjects()
		{
			List<GameObject> roots = new List<GameObject>();
			foreach (GameObject go in GameObject.AllSnapshot())
			{
				if (go && (object)go.transform.parent == null && go.m_Scene.m_Handle == m_Handle && !go.m_DontDestroyOnLoad)
				{
					roots.Add(go);
				}
			}
			return roots.ToArray();
		}

		public static bool operator ==(Scene lhs, Scene rhs)
		{
			return lhs.m_Handle == rhs.m_Handle;
		}

		public static bool operator !=(Scene lhs, Scene rhs)
		{
			return lhs.m_Handle != rhs.m_Handle;
		}

		public override bool Equals(object other)
		{
			return other is Scene && Equals((Scene)other);
		}

		public bool Equals(Scene other)
		{
			return m_Handle == other.m_Handle;
		}

		public override int GetHashCode()
		{
			return m_Handle;
		}
	}

	public enum LoadSceneMode
	{
		Single,
		Additive
	}

	public static class SceneManager
	{
		private static int s_NextHandle = 2;
		private static Scene s_Active = new Scene { m_Handle = 1, m_Name = "Main", m_BuildIndex = 0 };
		private static readonly List<string> s_BuildScenes = new List<string>();

		/// <summary>What makes the objects of the scene of the given name (registered by the host); with none, scenes are empty.</summary>
		public static Action<string> builder;

		public static event Action<Scene, LoadSceneMode> sceneLoaded;

		public static event Action<Scene> sceneUnloaded;

		public static event Action<Scene, Scene> activeSceneChanged;

		public static int sceneCount
		{
			// This is always 1 here, even after an additive load, unlike Unity, which counts every
			// loaded scene.
			get { return 1; }
		}

		public static int sceneCountInBuildSettings
		{
			get { return s_BuildScenes.Count; }
		}

		// The host names the scenes of the build (the order gives their build index).
		public static void SetBuildScenes(params string[] names)
		{
			s_BuildScenes.Clear();
			s_BuildScenes.AddRange(names);
		}

		public static Scene GetActiveScene()
		{
			return s_Active;
		}

		public static bool SetActiveScene(Scene scene)
		{
			if (!scene.IsValid())
			{
				return false;
			}
			Scene old = s_Active;
			s_Active = scene;
			if (activeSceneChanged != null)
			{
				activeSceneChanged(old, scene);
			}
			return true;
		}

		public static Scene GetSceneByName(string name)
		{
			// Only the active scene is found here, while Unity finds any loaded scene by name.
			return s_Active.m_Name == name ? s_Active : new Scene();
		}

		public static void LoadScene(string sceneName)
		{
			LoadScene(sceneName, LoadSceneMode.Single);
		}

		public static void LoadScene(int sceneBuildIndex)
		{
			LoadScene(NameOf(sceneBuildIndex), LoadSceneMode.Single);
		}

		public static void LoadScene(string sceneName, LoadSceneMode mode)
		{
			EngineLoop.RunAtNextFrame(() => DoLoad(sceneName, mode, null));
		}

		public static AsyncOperation LoadSceneAsync(string sceneName)
		{
			return LoadSceneAsync(sceneName, LoadSceneMode.Single);
		}

		public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
		{
			return LoadSceneAsync(NameOf(sceneBuildIndex), LoadSceneMode.Single);
		}

		public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
		{
			AsyncOperation op = new AsyncOperation();
			op.m_OnActivate = () => DoLoad(sceneName, mode, op);
			EngineLoop.RunAtNextFrame(() => WaitForActivation(op));
			return op;
		}

		private static void WaitForActivation(AsyncOperation op)
		{
			if (op.allowSceneActivation)
			{
				op.m_OnActivate();
			}
			else
			{
				EngineLoop.RunAtNextFrame(() => WaitForActivation(op));
			}
		}

		private static string NameOf(int buildIndex)
		{
			return buildIndex >= 0 && buildIndex < s_BuildScenes.Count ? s_BuildScenes[buildIndex] : "Scene" + buildIndex;
		}

		private static void DoLoad(string sceneName, LoadSceneMode mode, AsyncOperation op)
		{
			Scene old = s_Active;
			if (mode == LoadSceneMode.Single)
			{
				foreach (GameObject go in GameObject.AllSnapshot())
				{
					if (go && (object)go.transform.parent == null && !go.m_DontDestroyOnLoad)
					{
						Object.DestroyImmediate(go);
					}
				}
				if (sceneUnloaded != null)
				{
					sceneUnloaded(old);
				}
			}
			// An additive scene is not kept anywhere, so GetSceneByName never gives it, unlike
			// Unity.
			Scene scene = new Scene { m_Handle = s_NextHandle++, m_Name = sceneName, m_BuildIndex = s_BuildScenes.IndexOf(sceneName) };
			if (mode == LoadSceneMode.Single)
			{
				s_Active = scene;
				Time.OnLevelLoaded();
				if (activeSceneChanged != null)
				{
					activeSceneChanged(old, scene);
				}
			}
			if (builder != null)
			{
				builder(sceneName);
			}
			if (op != null)
			{
				op.Complete();
			}
			if (sceneLoaded != null)
			{
				sceneLoaded(scene, mode);
			}
		}
	}
}
