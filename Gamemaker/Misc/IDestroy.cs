/*
 * Something that releases its handlers and resources when Destroy is called.
 */
namespace Gamemaker.Misc
{
	public interface IDestroy
	{
		void Destroy();
	}
}
