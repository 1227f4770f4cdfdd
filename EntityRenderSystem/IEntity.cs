/*
 * An empty interface: it gives implementers no shared members.
 */
namespace EntityRenderSystem
{
	public interface IEntity
	{
	}
}
