/*
 * Byte-sized side values for two opposing teams plus None for neutral objects such as a building
 * preview, with interfaces that expose a side and a tag set.
 */
using System.Collections.Generic;

namespace Battleships.Modes
{
    public enum Side : byte
    {
        None = 0,
        First = 1,
        Second = 2,
    }

    public interface ISide
    {
        Side Side { get; }
    }

    public interface ITag
    {
        HashSet<string> tags { get; }
    }
}
