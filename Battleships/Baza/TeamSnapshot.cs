/*
 * Plain holder for a single Side value.
 */
using Battleships.Modes;

namespace Battleships.Baza
{
    public class TeamSnapshot
    {
        public Side side;
    }
}
