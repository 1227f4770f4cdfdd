/*
 * Builds the ordered tip queue for tutorial stage 1 or 2 and hands it to a TutorialTrainer that
 * draws tips through a FightTutorialRender. Each tip pairs a key with an optional preprocess
 * coroutine that stages the battle (stopping pirate spawning, spawning enemy ships, pausing or
 * resuming ships), a validation coroutine that polls player one's state each frame, and an
 * optional onFinish that logs a tutorial step. The constructor only fills the queue; Start begins
 * the first tip, and Destroy stops the trainer and removes the canvas.
 */
using Helpers;
using System;
using UnityEngine;
using System.Linq;
using Battleships;
using Battleships.Players;
using UniRx.Operators;
using System.Collections.Generic;
using Platforms;
using System.Collections;

namespace Battleships.Modes
{

    public class TutorialBattleShips
    {
        /// <summary>
        /// Gives access to both players, their bases and views; every preprocess and validation
        /// reads or drives the battle through it.
        /// </summary>
        private BattleShipsMode mode;
        private TutorialTrainer trainer;
        private Canvas canvas;

        public TutorialBattleShips(GameObject canvasModel, GameObject prefab, BattleShipsMode mode, int tutorialStage)
        {
            this.mode = mode;
            this.canvas = canvasModel.GetComponent<Canvas>();
            // The trainer must exist before the stage methods run, because they enqueue into it
            // and use its Timer.
            this.trainer = new TutorialTrainer(new FightTutorialRender(prefab));
            // Only stages 1 and 2 enqueue tips; any other value leaves the queue empty.
            if (tutorialStage == 1)
            {
                Stage1();
            }
            if (tutorialStage == 2)
            {
                Stage2();
            }
        }

        public void Destroy()
        {
            this.trainer?.Destroy();
            if (this.canvas != null)
                MonoBehaviour.Destroy(this.canvas.gameObject);
        }

        public void Start()
        {
            trainer.Start();
        }

        private void Stage1()
        {
            // Coroutines are built here but their bodies run only when the trainer reaches this
            // tip, since iterator methods execute lazily.
            this.trainer.tasks.Enqueue(new TutorialTrainer.Tip()
            {
                key = "1",
                preprocess = DisablePirateSpawn(Side.Second),
                validation = trainer.Timer(3)
            }
            );
            this.trainer.tasks.Enqueue(new TutorialTrainer.Tip()
            {
                key = "2",
                preprocess = null,
                validation = ValidTakePirates(200),
                onFinish = () =>
                {
                    SaveEvent("TakePirates");
                }
            });
            this.trainer.tasks.Enqueue(new TutorialTrainer.Tip()
            {
                key = "3",
                preprocess = null,
                validation = ValidBuildShip("shun"),
                onFinish = () =>
                {
                    SaveEvent("BuildShipFirst");
                }
            });
            // The capture wait is the preprocess, so tip 4 appears only after a side First ship
            // starts capturing; validation then waits until side Second has fewer than two
            // buildings.
            this.trainer.tasks.Enqueue(new TutorialTrainer.Tip()
            {
                key = "4",
                preprocess = ValidShipStartCapturingIsland(Side.First),
                validation = ValidDestroyBuildingOnIsland(Side.Second),
            });
        }

        private void Stage2()
        {
            // Enemy spawn positions are offsets from the centre of this beach collider.
            var position = mode.player2.View.BeachSide2.GetComponent<BoxCollider>();
            // One enemy shun spawns 2 units left of the centre and is paused; the tip waits for
            // the player to build a shun.
            this.trainer.tasks.Enqueue(new TutorialTrainer.Tip()
            {
                key = "1",
                preprocess = MakeBuildShip("shun", Side.Second, position.center + Vector3.left * 2.0f, 1, true),
                validation = ValidBuildShip("shun"),
                onFinish = () =>
                {
                    SaveEvent("BuildShun");
                }
            });
            // Resumes the enemy ships, then waits until side Second has one ship fewer than when
            // validation started.
            this.trainer.tasks.Enqueue(new TutorialTrainer.Tip()
            {
                key = "0",
                preprocess = MakeUnpauseShip(Side.Second),
                validation = ValidDestroyShip(1, Side.Second),
                onFinish = () =>
                {
                    SaveEvent("DestroyEnemyShun");
                }
            });
            this.trainer.tasks.Enqueue(new TutorialTrainer.Tip()
            {
                key = "2",
                preprocess = MakePauseShip(Side.First),
                validation = ValidTakePirates(150),
                onFinish = () =>
                {
                    SaveEvent("TakePirates2");
                }
            });
            // Subtracting Vector3.left moves 1 unit right; MakeBuildShip adds 0.7 per ship, so
            // three paused shuns land at x offsets +1, +1.7 and +2.4 while the player must build a
            // kamikaze.
            this.trainer.tasks.Enqueue(new TutorialTrainer.Tip()
            {
                key = "3",
                preprocess = MakeBuildShip("shun", Side.Second, position.center - Vector3.left * 1f, 3, true),
                validation = ValidBuildShip("kamikaze"),
                onFinish = () =>
                {
                    SaveEvent("BuildKamikaze");
                }
            });

            // With no validation this tip shows no text and completes right after the player's
            // ships resume.
            this.trainer.tasks.Enqueue(new TutorialTrainer.Tip()
            {
                key = "0",
                preprocess = MakeUnpauseShip(Side.First),
                validation = null,
            });

            this.trainer.tasks.Enqueue(new TutorialTrainer.Tip()
            {
                key = "0",
                preprocess = MakeUnpauseShip(Side.Second),
                validation = ValidDestroyShip(3, Side.Second),
                onFinish = () =>
                {
                    SaveEvent("Destroy3Ships");
                }
            });
            // Waits 5 seconds, then shows tip 4 for about 4 seconds before the queue ends.
            this.trainer.tasks.Enqueue(new TutorialTrainer.Tip()
            {
                key = "4",
                preprocess = trainer.Timer(5),
                validation = trainer.Timer(4)
            });
        }

        private void SaveEvent(string step)
        {
            Helpers.Logger.Log.AddAction("Battle", "Tutorial", step);
        }

        /// <summary>
        /// Stops the spawn generator on the chosen side's base; the trailing yield makes this a
        /// one-frame coroutine.
        /// </summary>
        private IEnumerator DisablePirateSpawn(Side side)
        {
            if (side == Side.Second)
                mode.bazaPlayer2.SourcesPeople.StopSpawnGenerator();
            else
            {
                mode.bazaPlayer1.SourcesPeople.StopSpawnGenerator();
            }
            yield return null;
        }

        private IEnumerator EnablePirateSpawn(Side side)
        {
            if (side == Side.Second)
                mode.bazaPlayer2.SourcesPeople.StartSpawnGenerator(side);
            else
            {
                mode.bazaPlayer1.SourcesPeople.StartSpawnGenerator(side);
            }
            yield return null;
        }

        /// <summary>
        /// Ends on the first frame player one's people amount reaches count, e.g. 200 ends when it
        /// reads 200 or more.
        /// </summary>
        private IEnumerator ValidTakePirates(int count)
        {
            while (!(mode.player1.People.Counter.Amount.Value >= count))
            {
                yield return null;
            }
        }

        /// <summary>
        /// A matching ship built before the tip started also satisfies this at once.
        /// </summary>
        private IEnumerator ValidBuildShip(string kindShip)
        {
            while (!mode.player1.View.Ships(Side.First).Exists(x => x.Kind == kindShip))
            {
                yield return null;
            }
        }

        private IEnumerator ValidShipStartCapturingIsland(Side side)
        {
            // Only Ships.Ship instances count, and only when their CaptureColony exists and is
            // capturing.
            while (!mode.player1.View.Ships(side).Exists(x =>
            {
                return (x is Ships.Ship) &&
                       (x as Ships.Ship).CaptureColony != null &&
                       (x as Ships.Ship).CaptureColony.IsCapturing;
            }))
            {
                yield return null;
            }
        }

        private IEnumerator ValidDestroyBuildingOnIsland(Side side)
        {
            while (!(mode.player1.View.Buildings(side).Count < 2))
            {
                yield return null;
            }
        }

        /// <summary>
        /// The baseline is taken when validation first runs; with baseline 4 and count 3 the loop
        /// continues at 4, 3 and 2 ships (differences 0, -1, -2) and ends at 1 (difference -3).
        /// Ships added meanwhile offset losses.
        /// </summary>
        private IEnumerator ValidDestroyShip(int count, Side side)
        {
            var sourceShipsCount = mode.player1.View.Ships(side).Count;
            while (mode.player1.View.Ships(side).Count - sourceShipsCount > -count)
            {
                yield return null;
            }
            yield return null;
        }

        /// <summary>
        /// Adds 100 to the side's people counter before each purchase and spaces purchases 0.5 s
        /// apart, then waits 2 s before pausing.
        /// </summary>
        private IEnumerator MakeBuildShip(string kind, Side side, Vector3 pos, int count, bool pause)
        {
            BattlePlayer player;
            if (side == Side.First)
            {
                player = mode.player1;
            }
            else
            {
                player = mode.player2;
            }
            for (int i = 0; i < count; i++)
            {
                player.People.Counter.Increase(100);
                player.BuyShip(kind, pos - Vector3.left * (float)i * 0.7f);
                yield return new WaitForSeconds(0.5f);
            }
            yield return new WaitForSeconds(2);
            if (pause)
            {
                // Deactivates every ship of that side in the view, not only the ones bought here.
                player.View.Ships(side).ForEach(x => x.Deactivate());
            }
            yield return null;
        }

        /// <summary>
        /// Uses the ship builder's list rather than the view, and activates only ships that are
        /// inactive.
        /// </summary>
        private IEnumerator MakeUnpauseShip(Side side)
        {
            BattlePlayer player;
            if (side == Side.First)
            {
                player = mode.player1;
            }
            else
            {
                player = mode.player2;
            }
            player.ShipBuilder.Ships().ForEach(x =>
            {
                if (!x.IsActive) x.Activate();
            });
            yield return null;
        }

        /// <summary>
        /// Deactivates every ship from the side's ship builder without checking its current state.
        /// </summary>
        private IEnumerator MakePauseShip(Side side)
        {
            BattlePlayer player;
            if (side == Side.First)
            {
                player = mode.player1;
            }
            else
            {
                player = mode.player2;
            }
            player.ShipBuilder.Ships().ForEach(x => x.Deactivate());
            yield return null;
        }
    }
}
