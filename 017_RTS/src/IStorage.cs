// The studio's RTS registry: a store of item data and prefabs (StorageRTS); nothing calls through it, so it names no members.
namespace RTS
{
	public interface IStorage
	{
	}
}
