namespace Common.Data.Characters.Soldiers
{
    /// <summary>
    /// As MainPlayerData.Characters.IProfessionInfo, over this namespace's EquipmentPreset.
    /// </summary>
    public interface IProfessionInfo
    {
        byte ID { get; }
        EquipmentPreset CurrentEquipment { get; }
    }
}
