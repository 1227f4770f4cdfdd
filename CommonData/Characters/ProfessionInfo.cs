/*
 * Pairs a profession byte id, fixed at construction, with its equipment info. CurrentEquipment
 * reads the active preset each time, so it follows changes to currentPreset.
 */
using System;
using Common.Data.Characters.Soldiers;

namespace Common.Data.Characters
{
    [Serializable]
    public class ProfessionInfo : IProfessionInfo
    {
        public EquipmentInfo equipmentInfo = new EquipmentInfo();

        public ProfessionInfo(byte id)
        {
            ID = id;
        }

        public byte ID { get; private set; }

        public EquipmentPreset CurrentEquipment
        {
            get { return equipmentInfo.CurrentPreset; }
        }
    }
}
