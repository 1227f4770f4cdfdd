/*
 * Serializable record of one fight's result: the fight id, winner id, capitualtionOwner flag and
 * expFight value.
 */
using System;

namespace Battleships.Modes
{
    [Serializable]
    public class ResultBattle
    {
        public int idFight;
        public string idWinner;
        public bool capitualtionOwner;
        public int expFight;
    }
}
