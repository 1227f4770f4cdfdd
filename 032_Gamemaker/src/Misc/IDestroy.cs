// The studio's Gamemaker: something that tears itself down (its models, tasks and subscriptions).
namespace Gamemaker.Misc
{
	public interface IDestroy
	{
		void Destroy();
	}
}
