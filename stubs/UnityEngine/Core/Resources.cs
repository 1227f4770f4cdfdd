// Stand-in for Unity's UnityEngine.Resources, ScriptableObject and UnityEngine.SceneManagement: no asset files and no scenes here.
namespace UnityEngine
{
	public static class Resources
	{
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
	}

	public class ScriptableObject : Object
	{
	}
}

namespace UnityEngine.SceneManagement
{
	// The project's files import this namespace and use nothing from it.
	public enum LoadSceneMode { Single, Additive }
}
