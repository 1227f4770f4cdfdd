/*
 * Schedules and cancels notifications by integer id, with the delay given either as a TimeSpan or
 * as an int.
 */
using System;

namespace Battleships
{
    public interface INotifyController
    {
        void StartNotify(int id, TimeSpan time, string title, string msg, string shortMsg);
        void StartNotify(int id, int time, string title, string msg, string shortMsg);
        void StopNotify(int id);
    }
}
