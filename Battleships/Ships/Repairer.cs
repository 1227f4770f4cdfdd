/*
 * Heals nearby ships of its own side on a repeating coroutine and draws a repair beam to each one.
 * Activate starts the Update loop as a TaskManager task and subscribes to ObjectCollect
 * unregistration; Deactivate stops the task, unsubscribes and destroys the render, so the two
 * calls must be paired. Each cycle rebuilds RepairTarget from the battlefield view, heals every
 * target once per interval for about a second, and redraws the beams every frame. RemoveRepairShip
 * drops unregistered ships from the list between rebuilds.
 */
using System;
using System.Collections;
using System.Linq;
using Gamemaker;
using Gamemaker.Misc;
using Battleships.Cannons;
using Battleships.Modes;
using Battleships.Players;
using Helpers;

using System.Collections.Generic;
using UnityEngine;

namespace Battleships.Ships
{
    public class Repairer
    {
        [Serializable]
        public class RepairData
        {
            public float interval;
            public float amount;
            public float maxDistRepair;
        }

        /// <summary>
        /// Any ship whose ID equals this value is left out of the candidates in Update.
        /// </summary>
        private int id;
        /// <summary>
        /// Side whose ships are scanned; Activate overwrites the value given to the constructor.
        /// </summary>
        private Side side;

        private RepairData data;
        private Transform viewPoint;
        private Battleships.Players.ViewBattlefield view;

        private RepairRender repairRender;

        private TaskManager.Task repairing;
        /// <summary>
        /// Rebuilt from scratch at the start of each cycle, so it holds only ships in range at that
        /// moment, minus any that RemoveRepairShip has dropped.
        /// </summary>
        public List<IShip> RepairTarget { get; set; }

        public Repairer(int id, Transform viewPoint, RepairData data, Side side)
        {
            this.data = data;
            this.viewPoint = viewPoint;

            RepairTarget = new List<IShip>();
            this.id = id;
            this.side = side;
            view = new ViewBattlefield();

            repairRender = new RepairRender(viewPoint.gameObject);
        }

        public void Activate(Side side)
        {
            this.side = side;
            repairing = new TaskManager.Task(Update(), true);

            ObjectCollect.onUnregistry += RemoveRepairShip;

            repairRender.ShowRepairZone();
        }

        public void Deactivate()
        {
            repairing?.Stop();

            ObjectCollect.onUnregistry -= RemoveRepairShip;

            repairRender.Destroy();
        }

        /// <summary>
        /// A ship qualifies only if it and the view point both exist and its distance is strictly
        /// below maxDistRepair; with maxDistRepair 10, a ship exactly 10 units away is not
        /// repaired.
        /// </summary>
        bool CanRepair(IShip ship)
        {
            if (ship == null)
                return false;

            if (viewPoint == null)
                return false;

            var p = ship.Transform.position;
            return Vector3.Distance(p, viewPoint.position) < data.maxDistRepair;
        }

        /// <summary>
        /// Non-ship objects are ignored. An unregistered ship has its beam hidden and is removed
        /// from RepairTarget, so the rest of the current cycle neither heals it nor redraws its
        /// beam.
        /// </summary>
        void RemoveRepairShip(object obj)
        {
            var ship = obj as IShip;
            if (ship == null)
                return;

            repairRender.HideRepairShip(ship.ID);

            RepairTarget.Remove(ship);
        }

        IEnumerator Update()
        {
            while (true)
            {
                // Clearing first drops ships that left range; ships still in range are added back
                // below.
                RepairTarget.Clear();
                var friends = view.Ships(side)
                    .Where(x => x != null && x.ID != id);
                foreach(var friend in friends)
                {
                    if(CanRepair(friend))
                    {
                        repairRender.ShowRepairShip(friend.ID, friend.Transform.position, viewPoint.position);
                        RepairTarget.Add(friend);
                    }
                    else
                    {
                        repairRender.HideRepairShip(friend.ID);
                    }
                }

                // With no targets the loop waits a fixed second before scanning again, instead of
                // running every frame.
                if(RepairTarget.Count == 0)
                {
                    yield return new WaitForSeconds(1f);
                    continue;
                }

                // One cycle lasts about one second: with interval 0.25 there are 4 heals before
                // the list is rebuilt. An interval of 2 or more still gives one pass, so that
                // cycle lasts one interval.
                for (int i = 0; i < Mathf.Max(1, Mathf.RoundToInt(1 / data.interval)); i++)
                {
                    // Every target gains amount at the start of each pass; with interval 0.25 and
                    // amount 5, a target gains 20 per cycle.
                    RepairTarget.ForEach(x =>
                    {
                        x.Repair(data.amount);
                    });

                    // Holds each pass for one interval and redraws every beam each frame, because
                    // the targets keep moving.
                    var timer = data.interval + Time.time;
                    while (timer > Time.time)
                    {
                        RepairTarget.ForEach(x => repairRender.UpdateRepair(x.ID, x.Transform.position, viewPoint.position));
                        yield return null;
                    }
                }
            }
        }
    }
}
