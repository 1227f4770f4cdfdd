/*
 * Runs a gun crew for one cannon as coroutine tasks: a commander loop watches the view area for
 * enemy parts and fires when the cannon is charged, and a reload task refills it afterwards. With
 * aiming enabled the commander starts an aiming task that turns the cannon render toward the enemy
 * nearest in angle, and it fires only when that task ends on its own. Without aiming it fires at
 * the enemy nearest by distance after an optional random reaction delay. Deactivate pauses the
 * commander and reload and stops aiming; a later Activate resumes them.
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
    public class CrewCannon
    {
        #region Private
        /// <summary>
        /// Tuning values: timeReload is split into two halves in Reloading, degreeRotatatePerSecond
        /// and accuracyAimingDegree drive Aiming, and timeReactionFire is the upper bound of a
        /// random wait before firing.
        /// </summary>
        [Serializable]
        public class CrewData
        {
            public float timeReload;
            public float degreeRotatatePerSecond;
            public float accuracyAimingDegree;
            public float timeReactionFire;
            public bool aimingEnable = false;
        }
        private CrewData data;

        private Cannon cannon;
        private TaskManager.Task commander;
        #endregion
        #region Public
        private TaskManager.Task aiming;
        private TaskManager.Task reloading;
        private IViewArea view;
        private GameObject model;

        public CrewCannon(GameObject model, CrewData data, Cannon cannon, IViewArea viewCommander)
        {
            this.model = model;
            this.data = data;
            this.cannon = cannon;
            view = viewCommander;
        }
        public void Destroy()
        {
            view.Deactivate();
            this.commander?.Stop();
            reloading?.Stop();
            aiming?.Stop();
            cannon = null;
            data = null;
            model = null;
            view = null;
            this.commander = null;
            aiming = null;
            reloading = null;

        }
        /// <summary>
        /// The first call creates the commander task; later calls unpause the existing one and
        /// resume reloading only if the cannon is not yet charged, so a finished reload is not
        /// restarted.
        /// </summary>
        public void Activate(Func<object, bool> enemyPass, List<string> parts)
        {
            if (commander == null)
            {
                view.Activate(parts, enemyPass);
                commander = new TaskManager.Task(CommanderManagmentAttack());
            }
            else
            {
                view.Activate(parts, enemyPass);
                commander.Unpause();
                if (reloading != null && !cannon.IsCharged)
                    reloading.Unpause();
            }

        }
        public void Deactivate()
        {
            view.PartObjects.Clear();
            this.commander?.Pause();
            this.view.Deactivate();
            // Aiming is stopped outright rather than paused, so after the next Activate the
            // commander picks a target afresh; reloading is only paused and keeps its progress.
            this.aiming?.Stop();
            this.aiming = null;
            this.reloading?.Pause();

        }
        IEnumerator CommanderManagmentAttack()
        {
            while (true)
            {
                // Each frame the loop acts only when the cannon is charged and at least one enemy
                // part is visible; otherwise it just waits a frame.
                if (cannon.IsCharged && view.PartObjects.Count > 0)
                {
                    List<PartObject> sortsNeerEnemies;
                    if (data.aimingEnable)
                    {
                        sortsNeerEnemies = NearingAngleEnemy(view.PartObjects);

                        if (sortsNeerEnemies.First().Transform != null)
                        {
                            aiming = new TaskManager.Task(Aiming(sortsNeerEnemies.First().Transform));
                            // Finished reports whether the task was stopped manually; only a
                            // natural end, with the aim inside accuracyAimingDegree, fires, so
                            // Deactivate stopping the aim does not shoot.
                            aiming.Finished += (manual) => { if (!manual) Fire(); };
                            // The commander waits for the aim to finish, so no second aiming task
                            // is started meanwhile.
                            yield return aiming.WaitFinished();
                        }
                    }
                    else
                    {
                        sortsNeerEnemies = NearingDistanceEnemy(view.PartObjects);
                        if (sortsNeerEnemies.Count > 0)
                        {
                            // Only the nearest enemy is used: the loop fires once and breaks. The
                            // delay is a random value from 0 to timeReactionFire, e.g. up to half
                            // a second for 0.5.
                            foreach (var item in sortsNeerEnemies)
                            {
                                if (data.timeReactionFire > 0)
                                {
                                    yield return new WaitForSeconds(UnityEngine.Random.Range(0, data.timeReactionFire));
                                }
                                Fire();
                                break;
                            }
                        }
                    }

                }
                yield return null;

            }
        }
        #region Target Attack
        private List<PartObject> NearingAngleEnemy(List<PartObject> enemies)
        {
            // Sorts by the angle between the cannon's forward and the direction to each part,
            // smallest first.
            return enemies.OrderBy(x => Mathf.Abs(Vector3.Angle(x.Transform.position - cannon.render.Transform.position, cannon.render.Transform.forward))).ToList();
        }
        private List<PartObject> NearingDistanceEnemy(List<PartObject> enemies)
        {
            return enemies.OrderBy(x => Vector3.Distance(x.Transform.position, cannon.render.Transform.position)).ToList();
        }
        #endregion
        #region Aiming
        private IEnumerator Aiming(Transform target)
        {
            if (target == null)
                yield break;
            // The first direction keeps the target's height; later iterations flatten it to the
            // cannon's y so the turn stays horizontal.
            var dirTarget = (target.position - cannon.render.Transform.position).normalized;
            var dirCannon = cannon.render.Direction;
            var nextPoint = target.position;
            while (Mathf.Abs(Vector3.Angle(dirTarget, dirCannon)) > data.accuracyAimingDegree)
            {

                // RotateTowards limits each frame's turn to degreeRotatatePerSecond times
                // deltaTime: at 90 degrees per second and 0.02 s per frame that is 1.8 degrees.
                // The loop ends once the angle to the target is within accuracyAimingDegree.
                nextPoint = cannon.render.Transform.position + Vector3.RotateTowards(dirCannon, dirTarget, Mathf.Deg2Rad * data.degreeRotatatePerSecond * Time.deltaTime, 0.01f * Time.deltaTime);
                cannon.render.LookAt(nextPoint);
                yield return null;

                dirCannon = cannon.render.Direction.normalized;
                var targetPos = target.position;
                targetPos.y = cannon.render.Transform.position.y;
                dirTarget = (targetPos - cannon.render.Transform.position).normalized;
            }
        }
        #endregion
        #region Reload
        IEnumerator Reloading()
        {
            while (true)
            {
                // Each cycle loads the shell halfway and sets it up at the end, e.g. at 2 s and 4
                // s for a timeReload of 4, then pauses itself until Fire unpauses it.
                yield return new WaitForSeconds(data.timeReload * 0.5f);
                cannon.LoadShell();
                yield return new WaitForSeconds(data.timeReload * 0.5f);
                cannon.SetupShell();
                reloading.Pause();
            }
        }
        #endregion
        #region Fire
        public void Fire()
        {
            // The reload task is created on the first shot and unpaused on later ones, so only one
            // reload task exists until Destroy stops it.
            cannon.Fire();
            if (reloading == null)
            {
                reloading = new TaskManager.Task(Reloading());
            }
            else
            {
                reloading.Unpause();
            }
        }
        #endregion
        #endregion

    }

}
