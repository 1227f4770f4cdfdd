namespace MainPlayerData.Items
{
    /// <summary> Описывает к какому типу экипировки относится предмет </summary>
    public enum ItemSlotType : byte
    {
        All = 0,
        Weapon1,
        Weapon2,
        Weapon3,
        Cloth,
        Sundry,
        Action,
        TeamFlag
    }
}
