/*
 * Exposes a profession's byte ID and its currently selected equipment preset.
 */
namespace MainPlayerData.Characters
{
    public interface IProfessionInfo
    {
        byte ID { get; }
        EquipmentPreset CurrentEquipment { get; }
    }
}
