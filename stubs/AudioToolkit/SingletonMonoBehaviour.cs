// Stand-in for Audio Toolkit's SingletonMonoBehaviour<T>: the one registered live instance of a script.
using UnityEngine;

public abstract class SingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour
{
	protected static T instance;

	// The live instance, or null.
	public static T DoesInstanceExist() { return instance != null ? instance : null; }

	// The live instance, made on a new GameObject if there is none.
	public static T Instance
	{
		get
		{
			if (instance == null) new GameObject(typeof(T).Name).AddComponent<T>();
			return instance;
		}
	}
}
