/*
 * Runs the pre-battle screen where the player can swap attack ships for 50 money points each
 * before a fight. The constructor wraps the ShowScreen coroutine in a task, and Activate starts
 * that task and returns it so the caller can wait on it; Deactivate stops it. The coroutine builds
 * the render, hides change buttons the fleet cannot use and sends each change press to the server.
 * It then polls the shared waitRequest flag each frame until the close callback or a failed
 * request clears it, closes the screen and waits timeDelayClose seconds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using GameStates;
using TaskManager;
using UnityEngine;

namespace Battleships.UpgraderShips
{
    public class PreBattleAttackShips
    {
        private TaskManager.Task showScreenTask;

        public PreBattleAttackShips(Game game, CommanderData.FightInfo fight, float timeDurationShow = 5, float timeDelayClose = 1.2f)
        {
            // The task is created with false and only begins in Activate, so the coroutine does
            // not run at construction.
            showScreenTask = new TaskManager.Task(ShowScreen(game, fight, timeDurationShow, timeDelayClose), false);
        }

        public TaskManager.Task Activate()
        {
            showScreenTask.Start();
            return showScreenTask;
        }

        public void Deactivate()
        {
            showScreenTask?.Stop();
        }

        IEnumerator ShowScreen(Game game, CommanderData.FightInfo fight, float timeDurationShow, float timeDelayClose)
        {
            // The store must hold a screen named "ChangeAttackShip", since FirstOrDefault gives
            // null otherwise. Player1 supplies the user's own icons and Player2 the enemy's.
            var screen = new PreBattleAttackShipsRender(game.Store.screens.FirstOrDefault(x => x.name == "ChangeAttackShip")
                    .prefab, fight.Player1.AttackShips.ToArray(),
                fight.Player2.AttackShips.ToArray());
            // Shared with the callbacks below: while it stays true the coroutine keeps the screen
            // up.
            var waitRequest = true;

            // A slot's change button stays visible only if the user's fleet owns at least two ids
            // from that type's list; owning one gives a count of 1 < 2 and hides it.
            if (CommanderData.FleetData.type1Ship.Count(x => game.User.Info.Value.Fleet.units.Units.Exists(t => t.id == x)) < 2)
            {
                screen.VisibleButtonChangeShip(1, false);
            }

            if (CommanderData.FleetData.type2Ship.Count(x => game.User.Info.Value.Fleet.units.Units.Exists(t => t.id == x)) < 2)
            {
                screen.VisibleButtonChangeShip(2, false);
            }

            if (CommanderData.FleetData.type3Ship.Count(x => game.User.Info.Value.Fleet.units.Units.Exists(t => t.id == x)) < 2)
            {
                screen.VisibleButtonChangeShip(3, false);
            }
            
            NoMoneyScreen noMoneyScreen = null;
            // Below 50 points no change can be paid for, so the screen starts in its no-money
            // state.
            if (game.User.Info.Value.MoneyPoint < 50)
            {
                screen.NoMoney();
            }

            // numplce is the slot number 1-3 and idship the ship currently in that slot, as bound
            // by the render.
            screen.onPressChange += (numplce, idship) =>
            {
                if (game.User.Info.Value.MoneyPoint < 50)
                {
                    return;
                }

                // Clearing onClose means a close during the pending request does not end the wait.
                // Disabling the button also hides the close button and shows the processing label.
                screen.onClose = null;
                screen.EnableButtonChange(numplce, false);
                
                // Points are deducted locally before the request is sent.
                game.User.Info.Value.MoneyPoint -= 50;
                game.Server.ChangeAttackShip(game.User.Info.Value.ID, idship)
                    .OnError(x => waitRequest = false)
                    .OnOk(x =>
                    {
                        // A response that arrives after the screen closed is ignored.
                        if (!screen.IsOpen)
                        {
                            return;
                        }

                        if (game.User.Info.Value.MoneyPoint < 50)
                        {
                            screen.NoMoney();
                        }
                        else
                        {
                            screen.EnableButtonChange(numplce, true);
                        }
                        // Restores the close handler so the player can finish the screen again.
                        screen.onClose = () => waitRequest = false;

                        // A null or empty reply leaves the current ships in place. Otherwise the
                        // server's list replaces Player1's attack ships and the shown slots.
                        if (x == null || x.Count == 0)
                        {
                            return;
                        }
                        
                        fight.Player1.AttackShips = x;
                        screen.Change(x.ToArray());
                    })
                    .Run();
            };
            screen.onClose = () => waitRequest = false;
            screen.Open();

            while (waitRequest)
            {
                yield return null;
            }
            
            screen.Close();
            // After closing, the task keeps running for timeDelayClose seconds so the close
            // animation plays before callers continue.
            yield return new WaitForSeconds(timeDelayClose);
            noMoneyScreen?.Destroy();
        }
    }
}
