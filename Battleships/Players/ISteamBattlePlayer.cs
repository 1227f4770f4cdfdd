/*
 * Declares the contract for a battle player tied to a side: lifecycle calls, money and
 * reinforcement counts exposed as reactive properties that observers can subscribe to, and ship
 * buying, colony upgrades and ship-count queries by kind.
 */
using System;
using Battleships.Modes;
using EntityRenderSystem;
using UniRx;
using UnityEngine;

namespace Battleships.Players
{
    public interface ISteamBattlePlayer
    {
        Side Side { get; }

        string CurrentTypeShip { get; set; }

        Action<string[], int[], bool[], string> ChangeNavyState { get; set; }
        
        ReactiveProperty<float> Money { get; set; }
        ReactiveProperty<float> MaxMoney { get; }
        float SpeedUpMoney { get; set; }

        ReactiveProperty<int> CurrentCountReinforcementCalls { get; set; }
        int BaseCountReinforcementCalls { get; }

        void Play();
        void Resume();
        void Pause();
        void Stop();
        /// <summary>
        /// Returns the created ship entity and takes an integer cost, while Money holds a float.
        /// </summary>
        IEntity BuyShip(Vector3 respawnPos, Vector3 direction, GameObject enemyBeach, int costShip);
        bool IsCanBuy(int cost);
        bool ColonyUpgrade(int id, int cost);
        void SelectTypeShipForBuild(int num);
        int CountCanBuildShips(string kindShip);
        int CountLiveShips(string kindShip);
    }
}
