/*
 * Pairs a fixed profession ID with its own EquipmentInfo; CurrentEquipment returns whichever
 * preset its PresetID selects, preset 0 at first.
 */
namespace MainPlayerData.Characters
{
    public class ProfessionInfo : IProfessionInfo
    {
        public EquipmentInfo equipmentInfo = new EquipmentInfo();

        public ProfessionInfo(byte id)
        {
            ID = id;
        }

        public byte ID { get; private set; }
        public EquipmentPreset CurrentEquipment { get { return equipmentInfo.CurrentPreset; } }
    }
}
