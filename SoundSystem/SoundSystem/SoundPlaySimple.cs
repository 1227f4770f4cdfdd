/*
 * A component that plays the sound named by id through SoundPlayer, either when Play is called or
 * once at Start if playOnStart is set.
 */
using UnityEngine;

namespace SoundSystem {
	public class SoundPlaySimple : MonoBehaviour {
		public string id;
		public bool playOnStart = false;


		// Use this for initialization
		void Start () {

			if (playOnStart) Play();
		}

		public void Play()
		{
			SoundPlayer.PlaySound(id);
		}
	}
}
