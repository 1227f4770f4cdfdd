namespace RTS
{
    // чтобы не прописывать - кому принадлежит класс. просто делаем енум
    public enum RtsProfile
    {
        /// <summary>
        /// Values are compared by name in code, so reordering changes their numeric values only.
        /// </summary>
        Stable, Developer, Sasha, Lesha, Spike, Andru, Vladimir, Maxim, Vasili, David
    }
}
