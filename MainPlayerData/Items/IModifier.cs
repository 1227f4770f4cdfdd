namespace MainPlayerData.Items
{
    /// <summary> Сущность модифицирующая некоторые данные. Создается перед началом боя и уничтожается после его окончания. </summary>
    public interface IModifier
    {
        /// <summary> Вызывается при входе на карту и при сборе предмета </summary>
        void Update();

        /// <summary>
        /// Called when the fight ends, matching the lifetime described above.
        /// </summary>
        void Destroy();
    }
}
