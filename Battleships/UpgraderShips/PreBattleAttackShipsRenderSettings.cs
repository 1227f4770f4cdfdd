/*
 * Inspector bindings for the pre-battle attack ships panel: both sides' ship slots, three toggles,
 * a close button, status labels, and a list mapping ship kinds to preview sprites.
 */
using Helpers;
using System;
using System.Collections.Generic;
using UISystem;
using UnityEngine;
using UnityEngine.UI;

namespace Battleships.UpgraderShips
{
    public class PreBattleAttackShipsRenderSettings : AnimationEventReciever
    {
        /// <summary>
        /// Serializable so the list can be filled in the inspector.
        /// </summary>
        [Serializable]
        public class ShipList
        {
            public string kind;
            public Sprite preview;
        }

        public AttackShipsSettings enemyShips;
        public AttackShipsSettings myShips;

        public Toggle changeButton1;
        public Toggle changeButton2;
        public Toggle changeButton3;
        public Button closeButton;

        public TextExtended labelProcessing;
        public TextExtended labelNoMoney;

        public List<ShipList> shipsIcon = new List<ShipList>();
    }
}
