// The studio's Gamemaker pool: a factory that builds one new object for an ObjectPool.
namespace Gamemaker.Patterns.Pool
{
	public interface ICreation<T>
	{
		T Create();
	}
}
