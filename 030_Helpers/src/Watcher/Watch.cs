// The studio's debug watcher switch, turned on in the editor and by the test scenes.
namespace Helpers.Watcher
{
	public static class Watch
	{
		public static bool enable;
	}
}
