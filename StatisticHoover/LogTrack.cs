/*
 * A class with no members; StatisticFake takes one in its constructor.
 */
namespace StatisticHoover
{
	public class LogTrack
	{
	}
}
