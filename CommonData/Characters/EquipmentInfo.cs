/*
 * Holds two equipment presets and the index of the active one. The constructor creates each preset
 * and stamps it with its array index. CurrentPreset indexes the array directly, so a currentPreset
 * above 1 throws.
 */
using System;

namespace Common.Data.Characters
{
    [Serializable]
    public class EquipmentInfo
    {
        public byte currentPreset;

        public EquipmentPreset CurrentPreset
        {
            get { return presets[currentPreset]; }
        }

        public EquipmentPreset[] presets = new EquipmentPreset[2];

        public EquipmentInfo()
        {
            for (int i = 0; i < presets.Length;i++ )
            {
                presets[i] = new EquipmentPreset();
                presets[i].Preset = (byte) i;
            }
        }
    }
}
