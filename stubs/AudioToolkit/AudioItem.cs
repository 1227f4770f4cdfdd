// Stand-in for Audio Toolkit's AudioItem and AudioSubItem: a named sound's settings that the game reads and sets.
using System;

[Serializable]
public class AudioItem
{
	public string Name;
	public float Volume = 1f;
	public float Delay;
	public AudioSubItem[] subItems = new AudioSubItem[0];
}

[Serializable]
public class AudioSubItem
{
	public float Delay;
}
