// The studio's keep-alive component: its game object survives scene loads.
using UnityEngine;

namespace Helpers
{
	public class AntiUnloader : MonoBehaviour
	{
		private void Awake()
		{
			DontDestroyOnLoad(gameObject);
		}
	}
}
