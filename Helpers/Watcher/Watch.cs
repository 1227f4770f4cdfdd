/*
 * Holds one global on/off flag, false until something sets it.
 */
namespace Helpers.Watcher
{
	public static class Watch
	{
		public static bool enable;
	}
}
