/*
 * Builds an array of modifiers from a path string and an agent.
 */
namespace MainPlayerData.Items
{
    public interface IModifierFactory
    {
        IModifier[] CreateModifiers(string rtsPath, IModifierAgent agent);
    }
}
