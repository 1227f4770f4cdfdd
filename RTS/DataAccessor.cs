/*
 * Declares an empty DataAccessor class in the RTS namespace, with no members.
 */
using UnityEngine;

namespace RTS
{
    public class DataAccessor
    {

    }
}
