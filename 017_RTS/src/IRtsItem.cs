// The studio's RTS registry: marks a component as an item that RtsManagerData finds by hierarchy path.
namespace RTS
{
	public interface IRtsItem
	{
	}
}
