/*
 * Plays soundId at this transform every freq seconds, first once Time.time exceeds freq.
 */
using UnityEngine;


using SoundSystem;
public class SoundTestTemp : MonoBehaviour
{
	public string soundId;
	public float freq = 5f;
	private float playTime;

    private void Update()
    {
		if (Time.time - playTime > freq) 
		{
			SoundPlayer.PlaySound (soundId, transform);
			playTime = Time.time;
		}
    }
}
