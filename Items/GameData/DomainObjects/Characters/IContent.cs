namespace GameData.DomainObjects.Characters
{
    /// <summary>
    /// Marks content a character is built from (things, bullets).
    /// </summary>
    public interface IContent
    {
    }
}
