// Stands in for Unity's engine: UnityEngine.SceneManagement (scenes are the host's builders, see PlayerLoop).
using System;

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single = 0, Additive = 1 }

	public struct Scene
	{
		readonly string mName;
		internal Scene(string name) { mName = name; }
		public string name { get { return mName; } }
	}

	public static class SceneManager
	{
		public static event Action<Scene, LoadSceneMode> sceneLoaded;
		public static Scene GetActiveScene() { return PlayerLoop.sActive; }
		public static void LoadScene(int sceneBuildIndex) { PlayerLoop.RequestScene(sceneBuildIndex, null); }
		public static void LoadScene(string sceneName) { PlayerLoop.RequestScene(-1, sceneName); }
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
