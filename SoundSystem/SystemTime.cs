using System;

/// <summary>
/// Helper class to display time since game has started. 
/// </summary>
public static class SystemTime
{
    /// <summary>
    /// Captured when the class is first initialized, so timeSinceLaunch counts from that moment.
    /// </summary>
    private static double _timeAtLaunch = SystemTime.time;

    /// <summary>
    /// Returns time since year 1 C.E.
    /// </summary>
    public static double time 
    {
        get 
        {
            // Ticks are 100 ns units, so 1e-7 converts to seconds: 10,000,000 ticks give 1.0.
            return DateTime.Now.Ticks * 1e-7;
        }
    }

    /// <summary>
    /// Returns time in seconds since launch of the game.
    /// </summary>
    public static double timeSinceLaunch 
    {
        get {return SystemTime.time - SystemTime._timeAtLaunch;}
    }
}
