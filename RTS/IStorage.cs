/*
 * An empty marker interface with no members in the RTS namespace.
 */
namespace RTS
{
    public interface IStorage
    {
    }
}
