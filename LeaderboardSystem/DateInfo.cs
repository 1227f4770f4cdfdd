/*
 * Pairs a date with a score as plain data, with no behavior.
 */
using System;

namespace LeaderboardSystem
{
    public class DateInfo
    {
        public DateTime Date { get; set; }

        public int Score { get; set; }
    }
}
