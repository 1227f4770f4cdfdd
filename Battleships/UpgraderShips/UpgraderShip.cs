/*
 * Applies rank-based upgrades to ship configuration data in place: each Customize overload takes
 * one ship kind's data object and a unit's ranks and rewrites its engine, weapon, health, capture
 * or repair values. Every change goes through DeltaValue, which turns a slot name and a rank into
 * either a flat increment (speed, rotate, rotateTower) or a compounded value from CalcK that
 * replaces the base. Increments are added to the existing value and compounded values build on it,
 * so calling a Customize method twice on the same data upgrades it twice. Shared access goes
 * through the lazily created Instance.
 */
using Battleships.Ships;
using static Battleships.Ships.Ship;
using static Battleships.Ships.ShipKamikaze;
using static Battleships.Ships.ShipLinkor;
using static Battleships.Ships.ShipOccupation;
using static Battleships.Ships.ShipPyro;
using static Battleships.Ships.ShipRemtokSmall;
using CommanderData;
using UnityEngine;

namespace Battleships.UpgraderShips
{
    public class UpgraderShip
    {
        private static UpgraderShip instance;

        /// <summary>
        /// Creates the instance on first read and returns that same object afterwards; the public
        /// constructor still allows other instances.
        /// </summary>
        public static UpgraderShip Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new UpgraderShip();
                }
                return instance;
            }
        }

        /// <summary>
        /// Per-rank step sizes; DeltaValue resets both before using them, so assigning other values
        /// here has no lasting effect.
        /// </summary>
        private float speedStep = 0.06f;
        private float rotateStep = 9f;

        public UpgraderShip()
        {
        }

        /// <summary>
        /// Only units whose lowercased id is "shun" or "frig" are upgraded; any other id leaves the
        /// data unchanged.
        /// </summary>
        public void Customize(ShipData data, GroupUnitInfo.Unit unit)
        {
            if (unit == null)
                return;

            switch(unit.id.ToLower())
            {
                case "shun":
                    UpParameterShip(data, unit);
                    break;
                case "frig":
                    UpParameterShip(data, unit);
                    break;
                default:
                    return;
            }
        }

        /// <summary>
        /// Speed and rotation are added on top of the current values, while attack, defence and
        /// capture overwrite the field with the compounded result.
        /// </summary>
        private void UpParameterShip(ShipData data, GroupUnitInfo.Unit unit)
        {
            if (unit == null || unit.speed == null)
                return;

            // For example, rank 3 adds 0.06 × 3 = 0.18 to speedMove.
            float deltaValue = DeltaValue(unit.id, "speed", unit.speed.currentRank, data.engineData.speedMove);
            data.engineData.speedMove += deltaValue;

            deltaValue = DeltaValue(unit.id, "rotate", unit.rotate.currentRank, data.engineData.speedRotate);
            data.engineData.speedRotate += deltaValue;

            deltaValue = DeltaValue(unit.id, "attack", unit.attackSide.currentRank, data.cannonData.cannonData.sourceCannonball.cannonballData.mass);
            data.cannonData.cannonData.sourceCannonball.cannonballData.mass = deltaValue;

            // Start health is set to the same value as the new maximum, so the ship begins at full
            // upgraded health.
            deltaValue = DeltaValue(unit.id, "defence", unit.defence.currentRank, data.healthData.maxAmount);
            data.healthData.maxAmount = deltaValue;
            data.healthData.startAmount = deltaValue;

            deltaValue = DeltaValue(unit.id, "captured", unit.capture.currentRank, data.capturerData.disasterData.damage);
            data.capturerData.disasterData.damage = deltaValue;

        }

        /// <summary>
        /// Kamikaze ships have no capture step, and the attack rank scales bomb mass.
        /// </summary>
        public void Customize(ShipKamikazeData data, GroupUnitInfo.Unit unit)
        {
            if (unit == null)
                return;

            // The base value of 0 does not matter here, because the speed and rotate slots ignore
            // it.
            var deltaValue = DeltaValue(unit.id, "speed", unit.speed.currentRank, 0);
            data.engineData.speedMove += deltaValue;

            deltaValue = DeltaValue(unit.id, "rotate", unit.rotate.currentRank, 0);
            data.engineData.speedRotate += deltaValue;

            deltaValue = DeltaValue(unit.id, "attack", unit.attackSide.currentRank, data.bombData.mass);
            data.bombData.mass = deltaValue;

            deltaValue = DeltaValue(unit.id, "defence", unit.defence.currentRank, data.healthData.maxAmount);
            data.healthData.maxAmount = deltaValue;
            data.healthData.startAmount = deltaValue;
        }

        public void Customize(ShipPyroData data, GroupUnitInfo.Unit unit)
        {
            if (unit == null)
                return;

            var deltaValue = DeltaValue(unit.id, "speed", unit.speed.currentRank, 0);
            data.engineData.speedMove += deltaValue;

            deltaValue = DeltaValue(unit.id, "rotate", unit.rotate.currentRank, 0);
            data.engineData.speedRotate += deltaValue;

            deltaValue = DeltaValue(unit.id, "attack", unit.attackSide.currentRank, data.cannonData.cannonData.sourceFlame.flameData.damage);
            data.cannonData.cannonData.sourceFlame.flameData.damage = deltaValue;

            deltaValue = DeltaValue(unit.id, "defence", unit.defence.currentRank, data.healthData.maxAmount);
            data.healthData.maxAmount = deltaValue;
            data.healthData.startAmount = deltaValue;

            deltaValue = DeltaValue(unit.id, "captured", unit.capture.currentRank, data.capturerData.disasterData.damage);
            data.capturerData.disasterData.damage = deltaValue;
        }

        public void Customize(ShipLinkorData data, GroupUnitInfo.Unit unit)
        {
            if (unit == null)
                return;

            var deltaValue = DeltaValue(unit.id, "speed", unit.speed.currentRank, 0);
            data.engineData.speedMove += deltaValue;

            // This slot gives 0.5 degrees per second per rank to the tower crew's turning, and the
            // hull's rotation is left unchanged.
            deltaValue = DeltaValue(unit.id, "rotateTower", unit.rotate.currentRank, 0);
            data.towerData.crewTowerData.degreeRotatatePerSecond += deltaValue;

            deltaValue = DeltaValue(unit.id, "defence", unit.defence.currentRank, data.healthData.maxAmount);
            data.healthData.maxAmount = deltaValue;
            data.healthData.startAmount = deltaValue;

            deltaValue = DeltaValue(unit.id, "attack", unit.attackSide.currentRank, data.towerData.cannonData.sourceCannonball.cannonballData.mass);
            data.towerData.cannonData.sourceCannonball.cannonballData.mass = deltaValue;

            deltaValue = DeltaValue(unit.id, "captured", unit.capture.currentRank, data.capturerData.disasterData.damage);
            data.capturerData.disasterData.damage = deltaValue;
        }

        /// <summary>
        /// The repair amount is compounded using the attackSide rank, because this ship has no
        /// weapon slot.
        /// </summary>
        public void Customize(ShipRemtokSmallData data, GroupUnitInfo.Unit unit)
        {
            if (unit == null)
                return;

            var deltaValue = DeltaValue(unit.id, "speed", unit.speed.currentRank, 0);
            data.engineData.speedMove += deltaValue;

            deltaValue = DeltaValue(unit.id, "rotate", unit.rotate.currentRank, 0);
            data.engineData.speedRotate += deltaValue;

            deltaValue = DeltaValue(unit.id, "defence", unit.defence.currentRank, data.healthData.maxAmount);
            data.healthData.maxAmount = deltaValue;
            data.healthData.startAmount = deltaValue;

            deltaValue = DeltaValue(unit.id, "repair", unit.attackSide.currentRank, data.repairData.amount);
            data.repairData.amount = deltaValue;
        }

        /// <summary>
        /// Occupation ships get movement, health and capture upgrades only.
        /// </summary>
        public void Customize(ShipOccupationData data, GroupUnitInfo.Unit unit)
        {
            if (unit == null)
                return;

            var deltaValue = DeltaValue(unit.id, "speed", unit.speed.currentRank, 0);
            data.engineData.speedMove += deltaValue;

            deltaValue = DeltaValue(unit.id, "rotate", unit.rotate.currentRank, 0);
            data.engineData.speedRotate += deltaValue;

            deltaValue = DeltaValue(unit.id, "defence", unit.defence.currentRank, data.healthData.maxAmount);
            data.healthData.maxAmount = deltaValue;
            data.healthData.startAmount = deltaValue;

            deltaValue = DeltaValue(unit.id, "captured", unit.capture.currentRank, data.capturerData.disasterData.damage);
            data.capturerData.disasterData.damage = deltaValue;
        }

        /// <summary>
        /// Slot names are compared exactly and are case-sensitive; any slot not listed returns 0.
        /// For the compounded slots the return value is the full new value, not an increment.
        /// </summary>
        public float DeltaValue(string ship, string slot, int rank, float baseValue)
        {
            speedStep = 0.06f;
            rotateStep = 9f;

            if (slot == "speed")
                return speedStep * rank;
            else if (slot == "rotate")
                return rotateStep * rank;
            else if (slot == "rotateTower")
                return 0.5f * rank;
            else if (slot == "defence")
            {
                var deltaValue = baseValue;

                deltaValue = CalcK(rank, deltaValue);

                return deltaValue;
            }
            else if (slot == "attack")
            {
                var deltaValue = baseValue;

                deltaValue = CalcK(rank, deltaValue);

                return deltaValue;
            }
            else if (slot == "explosion")
            {
                var deltaValue = baseValue;

                deltaValue = CalcK(rank, deltaValue);

                return deltaValue;
            }
            else if (slot == "captured")
                return CalcK(rank, baseValue);
            else if (slot == "repair")
                return CalcK(rank, baseValue);
            else
                return 0;
        }

        /// <summary>
        /// Compounds the base once per rank, with a growth rate that shrinks each step. Base 100 at
        /// rank 2: k becomes 0.18, giving 118, then k becomes 0.162, giving round(137.116) = 137. A
        /// rank of 0 or below returns the base unchanged.
        /// </summary>
        private float CalcK(int rank, float baseValue)
        {
            var deltaValue = baseValue;
            float k = 0.2f;

            for (int i = 0; i < rank; i++)
            {
                // The rate is multiplied by 0.9 before each use, so the first step already uses
                // 0.18. From the seventh step on, 0.2 × 0.9^7 ≈ 0.096 falls below 0.1, so the
                // floor of 0.1 holds.
                k = Mathf.Max(0.1f, k * 0.9f);
                // Each step is rounded to a whole number, so small bases barely move: a mass of 1
                // stays 1 at every rank, because 1 × (1 + k) is at most 1.18 and rounds back to 1.
                deltaValue = Mathf.Round((deltaValue * k) + deltaValue);
            }

            return deltaValue;
        }
    }
}
