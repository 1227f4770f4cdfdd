// The studio's EntityRenderSystem: an entity of the game world that has a render.
namespace EntityRenderSystem
{
	public interface IEntity
	{
	}
}
