/*
 * Keeps a player's equipment presets, two by default, each numbered by its array index, plus a
 * PresetID that selects the current one. Presets turns the array into JSON text and back with
 * Newtonsoft.Json, and an empty string stands for the default two-preset set.
 */
namespace MainPlayerData.Characters
{
    using Newtonsoft.Json;
    
    public class EquipmentInfo
    {
        public byte PresetID { get; set; }

        public string Presets
        {
            get
            {
                if (presets == null || presets.Length == 0)
                { return ""; }
                
                return JsonConvert.SerializeObject(presets);
            }
            set
            {
                // Empty text rebuilds the defaults by constructing a fresh EquipmentInfo and
                // taking its array.
                if(value == "")
                { presets = new EquipmentInfo().presets; }
                else
                { presets = JsonConvert.DeserializeObject<EquipmentPreset[]>(value); }
            }
        }

        public EquipmentPreset CurrentPreset { get { return presets[PresetID]; } }

        public EquipmentPreset[] presets = new EquipmentPreset[2];

        public EquipmentInfo()
        {
            for(int i = 0; i < presets.Length; i++)
            {
                presets[i] = new EquipmentPreset();
                presets[i].Preset = (byte)i;
            }
        }
    }
}
