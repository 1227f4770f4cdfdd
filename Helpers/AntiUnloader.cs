/*
 * Keeps its GameObject alive across scene loads from Awake on.
 */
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
