/*
 * Controls a turret crew for a LinkorTower: a commander coroutine picks a target from the view
 * area, turns the tower render toward it and tells the tower it may fire. With aiming enabled it
 * tracks the enemy nearest in angle, calls CanFire every frame the aim is within
 * accuracyAimingDegree, and swings back to the parent's forward when no enemies remain. Without
 * aiming it calls CanFire on each frame that enemies are seen. The shared target field links the
 * commander to the tracking coroutine, which runs until the commander clears it.
 */
using Battleships.Cannons;
using Battleships.Modes;
using Battleships.Ships;
using Gamemaker.Misc;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Battleships.Cannons
{
    public class CrewTower
    {
        #region Private
        [Serializable]
        public class CrewData
        {
            public float degreeRotatatePerSecond;
            public float accuracyAimingDegree;
            public bool aimingEnable = false;
        }
        private CrewData data;
        private LinkorTower tower;
        private TaskManager.Task commander;
        #endregion
        #region Public

        private TaskManager.Task aiming;
        private TaskManager.Task resetDirecton;
        private IViewArea view;
        private GameObject model;
        /// <summary>
        /// One cached wait object, reused while a kept target stays in view, so the search repeats
        /// once a second.
        /// </summary>
        private WaitForSeconds intevalSearchEnemy = new WaitForSeconds(1);
        public CrewTower(GameObject model, CrewData data, LinkorTower tower, IViewArea viewCommander)
        {
            this.model = model;
            this.data = data;
            this.tower = tower;
            view = viewCommander;
        }
        public void Destroy()
        {
            view.Deactivate();
            commander?.Stop();
            aiming?.Stop();
            resetDirecton?.Stop();
        }
        public void Activate(Func<object, bool> enemyPass, List<string> parts)
        {
            // Each activation first points the tower along its parent's forward, so it starts from
            // the rest direction.
            tower.render.LookAt(tower.render.Transform.position + tower.render.Transform.parent.forward);
            if (commander == null)
            {
                view.Activate(parts, enemyPass);
                commander = new TaskManager.Task(CommanderManagmentAttack());
            }
            else
            {
                view.Activate(parts, enemyPass);
                commander.Unpause();

            }

        }
        public void Deactivate()
        {
            view.PartObjects.Clear();
            this.commander?.Pause();
            this.view.Deactivate();
            this.aiming?.Stop();
            // With the commander reference dropped, the next Activate builds a fresh commander
            // task instead of unpausing this one.
            commander = null;
            this.aiming = null;


        }
        PartObject target;
        IEnumerator CommanderManagmentAttack()
        {
            while (true)
            {
                // While the current target is still in view the commander checks again only after
                // a second; the tracking task keeps steering meanwhile.
                if (view.PartObjects.Contains(this.target))
                {
                    yield return this.intevalSearchEnemy;
                }
                else
                {
                    // Clearing the target first also ends a running Aiming(Transform) loop on its
                    // next frame.
                    target = null;
                    if (view.PartObjects.Count > 0)
                    {
                        if (data.aimingEnable)
                        {
                            var sortsNeerEnemies = NearingAngleEnemy(view.PartObjects);

                            if (sortsNeerEnemies.Count > 0)
                            {
                                target = sortsNeerEnemies.First();
                                // A pending return to rest and any earlier aim are stopped before
                                // tracking the new target, so two tasks never turn the tower at
                                // once.
                                resetDirecton?.Stop();
                                resetDirecton = null;
                                aiming?.Stop();
                                aiming = new TaskManager.Task(Aiming(target.Transform));
                                // CanFire runs on a natural finish only; a manual Stop from a new
                                // target or from Deactivate does not trigger it.
                                aiming.Finished += (manual) => { if (!manual) CanFire(); };
                            }

                        }
                        else
                        {

                            var sortsNeerEnemies = NearingDistanceEnemy(view.PartObjects);
                            if (sortsNeerEnemies.Count > 0)
                            {
                                // Without aiming the target stays null, so this branch runs on
                                // every frame and calls CanFire each time while any enemy is
                                // visible.
                                CanFire();
                            }
                        }
                    }
                    else
                    {
                        if (data.aimingEnable)
                        {
                            aiming?.Stop();
                            // The rest-direction task is started once per idle stretch; the null
                            // check keeps it from being restarted every frame until a new target
                            // clears it.
                            if (resetDirecton == null)
                                resetDirecton = new TaskManager.Task(Aiming(tower.render.Transform.parent.forward));
                        }

                    }
                    yield return null;
                }

            }
        }


        #region Target Attack
        private List<PartObject> NearingAngleEnemy(List<PartObject> enemies)
        {
            // Parts with a null Transform are skipped before sorting by angle from the tower's
            // forward, so the result can be empty, which the caller checks.
            return enemies.Where(x => x.Transform != null).OrderBy(x => Math.Abs(Vector3.Angle(x.Transform.position - tower.render.Transform.position, tower.render.Transform.forward))).ToList();
        }
        private List<PartObject> NearingDistanceEnemy(List<PartObject> enemies)
        {
            return enemies.Where(x => x.Transform != null).OrderBy(x => Vector3.Distance(x.Transform.position, tower.render.Transform.position)).ToList();
        }
        #endregion
        #region Aiming
        /// <summary>
        /// Turns the tower toward a fixed world direction at the crew's turn rate and ends once
        /// within accuracyAimingDegree; the commander uses it to return to rest.
        /// </summary>
        private IEnumerator Aiming(Vector3 directTarget)
        {
            var dirTarget = directTarget.normalized;
            var dirCannon = tower.render.Direction.normalized;
            var nextPoint = tower.render.Transform.position;
            while (Mathf.Abs(Vector3.Angle(dirTarget, dirCannon)) > data.accuracyAimingDegree)
            {

                nextPoint = tower.render.Transform.position + Vector3.RotateTowards(dirCannon, dirTarget, Mathf.Deg2Rad * data.degreeRotatatePerSecond * Time.deltaTime, 0.01f * Time.deltaTime);
                tower.render.LookAt(nextPoint);
                yield return null;

                dirCannon = tower.render.Direction.normalized;
            }
        }
        private IEnumerator Aiming(Transform target)
        {
            if (target == null)
                yield break;
            var dirTarget = (target.position - tower.render.Transform.position).normalized;
            var dirCannon = tower.render.Direction;
            var nextPoint = target.position;
            // Loops on the field, not the parameter: the task follows the target until the
            // commander sets target to null, and calls CanFire on every frame the aim is inside
            // the accuracy angle, e.g. within 5 degrees for an accuracyAimingDegree of 5.
            while (this.target != null)
            {

                nextPoint = tower.render.Transform.position + Vector3.RotateTowards(dirCannon, dirTarget, Mathf.Deg2Rad * data.degreeRotatatePerSecond * Time.deltaTime, 0.01f * Time.deltaTime);
                tower.render.LookAt(nextPoint);
                yield return null;

                dirCannon = tower.render.Direction.normalized;
                var targetPos = target.position;
                // The target point is flattened to the tower's height, so only the horizontal
                // angle counts.
                targetPos.y = tower.render.Transform.position.y;
                dirTarget = (targetPos - tower.render.Transform.position).normalized;
                if (Mathf.Abs(Vector3.Angle(dirTarget, dirCannon)) <= data.accuracyAimingDegree)
                    CanFire();
            }
        }
        #endregion
        #region Fire
        public void CanFire()
        {
            tower.CanFire();
        }
        #endregion
        #endregion

    }

}
