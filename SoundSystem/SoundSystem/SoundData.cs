/*
 * Serializable per-sound settings: a clip, a play mode, a volume, and a pitch range defaulting to
 * 1.
 */
using System;
using UnityEngine;

namespace SoundSystem
{
    [Serializable]
    public class SoundData
    {
        public AudioClip clip;
        public WaysToPlay wayToPlay;
        public float volume = 1f;
        public float minPitch = 1f;
        public float maxPitch = 1f;
    }

    public class SoundNameAttribute : PropertyAttribute { }
}
