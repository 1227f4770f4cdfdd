/*
 * Stores user settings: int flags and levels, volumes and mouse sensitivity that start at 0.5, and
 * a key map that stays null until assigned.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Common.Data.Options
{
    public class OptionsInfo
    {
        public int inversion;
        public int synch;
        public int postprocessing;
        public float musicVolume = .5f;
        public float soundVolume = .5f;
        public float mouseSence = .5f;
        public int quality = 1;
        public int antialiasing = 1;
        public Dictionary<string, KeyCode> keys;
    }
}
