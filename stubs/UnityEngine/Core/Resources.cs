// Stand-in for Unity's UnityEngine.Resources, ScriptableObject and UnityEngine.SceneManagement: no asset files and no scenes here.
using System;

namespace UnityEngine
{
	public static class Resources
	{
		public static T Load<T>(string path) where T : Object { return null; }
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
	}

	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
		public static ScriptableObject CreateInstance(Type type) { return (ScriptableObject)Activator.CreateInstance(type, true); }
	}
}

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single, Additive }

	public struct Scene
	{
		public string name { get; internal set; }
		public bool isLoaded { get { return true; } }
	}

	// There is one scene (the objects made in code); loading another only logs.
	public static class SceneManager
	{
		public static Scene GetActiveScene() { return new Scene { name = "Main" }; }
		public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) { Debug.Log("SceneManager.LoadScene: " + sceneName); }
		public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) { LoadScene(sceneName, mode); return new AsyncOperation(); }
	}
}
