namespace MainPlayerData.Items
{
    /// <summary>
    /// What a modifier acts on; handed to IModifierFactory.CreateModifiers.
    /// </summary>
    public interface IModifierAgent
    {
    }
}
