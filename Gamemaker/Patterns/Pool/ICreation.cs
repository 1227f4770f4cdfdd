/*
 * Factory whose Create builds the objects an ObjectPool hands out.
 */
namespace Gamemaker.Patterns.Pool
{
	public interface ICreation<T>
	{
		T Create();
	}
}
