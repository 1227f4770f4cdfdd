// The studio's StatisticHoover: a track of the log that a statistic service may keep; the game only passes it along.
namespace StatisticHoover
{
	public class LogTrack
	{
	}
}
