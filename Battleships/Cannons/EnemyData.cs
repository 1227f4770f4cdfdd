/*
 * Serializable holder for a list of part names.
 */
using System;
using System.Collections.Generic;

namespace Battleships.Cannons
{
    [Serializable]
    public class EnemyData
    {
        public List<string> parts;
    }

}
