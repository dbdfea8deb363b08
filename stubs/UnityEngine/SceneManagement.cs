// Stands in for Unity's engine: UnityEngine.SceneManagement (scenes are the host's builders, see PlayerLoop),
// and the UnityEngine.UI namespace that some scripts name in a using line.
using System;

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single = 0, Additive = 1 }

	public struct Scene
	{
		readonly string mName;
		readonly int mIndex;
		internal Scene(string name, int index) { mName = name; mIndex = index + 1; }
		public string name { get { return mName; } }
		public int buildIndex { get { return mIndex - 1; } }
		public bool isLoaded { get { return mName != null; } }
		public bool IsValid() { return mName != null; }
		public override string ToString() { return mName; }
	}

	public static class SceneManager
	{
		public static event Action<Scene, LoadSceneMode> sceneLoaded;
		public static int sceneCountInBuildSettings { get { return PlayerLoop.SceneCount; } }
		public static Scene GetActiveScene() { return PlayerLoop.sActive; }
		public static void LoadScene(int sceneBuildIndex) { PlayerLoop.RequestScene(sceneBuildIndex, null, LoadSceneMode.Single); }
		public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode) { PlayerLoop.RequestScene(sceneBuildIndex, null, mode); }
		public static void LoadScene(string sceneName) { PlayerLoop.RequestScene(-1, sceneName, LoadSceneMode.Single); }
		public static void LoadScene(string sceneName, LoadSceneMode mode) { PlayerLoop.RequestScene(-1, sceneName, mode); }
		internal static void Clear() { sceneLoaded = null; }
		internal static void Fire(Scene scene, LoadSceneMode mode)
		{
			if (sceneLoaded == null) return;
			foreach (Action<Scene, LoadSceneMode> h in sceneLoaded.GetInvocationList())
			{
				try { h(scene, mode); }
				catch (Exception e) { Debug.LogException(e); }
			}
		}
	}
}

namespace UnityEngine.UI
{
	// Unity's uGUI lives here; the scripts only name the namespace.
	internal static class Placeholder { }
}
