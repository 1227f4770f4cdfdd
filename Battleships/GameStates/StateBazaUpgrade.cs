/*
 * Drives the base-upgrade screen as one state of the game's state machine. On entry a coroutine
 * asks the server for upgrade status, reloads the profile if the reply is ok, and builds the base
 * view from the profile's structures. It then wires the start, finish and boost callbacks to
 * server calls, notifications and achievements, resumes upgrades still running, and reports
 * through the loaded action. A second coroutine keeps a reward ad loaded and shows or hides its
 * button. On leaving, the coroutines and tutorial are stopped, the view is destroyed and the mute
 * listener is removed from the bottom-menu toggle.
 */
namespace GameStates
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using Battleships;
    using Battleships.Modes;
    using TaskManager;
    using UnityEngine;
    using Logger = Helpers.Logger;

    public class StateBazaUpgrade : StateGameBase
    {
        /// <summary>
        /// Coroutine running LoadData, started in OnEnter and stopped in OnLeave.
        /// </summary>
        private Task loading;
        private Battleships.Baza.BazaUpgrade bazaUpgrade;
        private TopMenuRender topMenuResource;
        private ScrollerScreens scroller;
        /// <summary>
        /// Invoked once at the end of LoadData, after the view is placed in the scroller; may be
        /// null.
        /// </summary>
        private Action loaded;
        private Task taskRewardVideo;
        private DownmenuRender downMenuRender;
        private Task tutorial;
        private bool onceClick;
        /// <summary>
        /// Kept so OnLeave can remove exactly the delegate added to the OpenBaza toggle, which
        /// forwards the toggle state to BazaUpgrade.Mute.
        /// </summary>
        private UnityEngine.Events.UnityAction<bool> muteListener;

        public StateBazaUpgrade(Game Game, TopMenuRender topMenuResource,
            DownmenuRender downMenuRender, ScrollerScreens scroller, Action loaded) : base(Game)
        {
            this.downMenuRender = downMenuRender;
            this.loaded = loaded;
            this.topMenuResource = topMenuResource;
            this.scroller = scroller;
        }

        public override void OnEnter()
        {
            base.OnEnter();

            this.loading = new Task(this.LoadData());

            // Created lazily and stored on Game, so later entries reuse the same instance; the
            // reward poll and ShowButtonAds read it.
            if (this.Game.RewardVideo == null)
                this.Game.RewardVideo = new Battleships.Advertisement.RewardVideo(this.Game);
        }

        public override void OnLeave()
        {
            // Callbacks and coroutines are stopped before the view is destroyed; a boost reply
            // that still arrives finds bazaUpgrade null and skips the view.
            this.taskRewardVideo?.Stop();
            this.taskRewardVideo = null;
            if (this.bazaUpgrade != null)
                this.bazaUpgrade.onBoost = null;

            this.tutorial?.Stop();
            this.tutorial = null;

            this.bazaUpgrade?.Deactivate();
            this.bazaUpgrade?.Destroy();
            this.bazaUpgrade = null;
            // muteListener is only set when LoadData built the view, so a state left before that
            // point has nothing to remove.
            if (this.muteListener != null)
            {
                this.downMenuRender.OpenBaza.onValueChanged.RemoveListener(this.muteListener);
                this.muteListener = null;
            }

            this.loading?.Stop();

            base.OnLeave();
        }

        private IEnumerator LoadData()
        {
            // Set by the status callback when the reply is ok in any letter case; only then is the
            // profile reloaded before the view is built from it.
            bool changeStatusUpgrades = false;
            Logger.Log.AddAction("BazaUpgrade", "Load", "Start");
            // The reward poll starts before the server round trips; it waits two seconds first and
            // tolerates bazaUpgrade still being null.
            this.taskRewardVideo = new Task(this.UpdateRewardStatus());
            this.onceClick = false;

            yield return this.Game.Server.StatusUpgrades(this.Game.User.Info.Value.ID,
                x =>
                {
                    if (x.ToLower() == "ok")
                        changeStatusUpgrades = true;
                }).WaitFinished();
            if (changeStatusUpgrades)
            {
                yield return this.Game.Server.LoadPlayerProfile(this.Game.User.Info.Value.ID,
                    t => this.Game.User.Info.SetValueAndForceNotify(t)).WaitFinished();
            }

            // bazaUpgrade is null here on each entry, because OnLeave clears it.
            if (this.bazaUpgrade == null)
            {
                // A screen named BazaUpgrade must exist in the store; with none, FirstOrDefault
                // yields null and reading prefab throws.
                var bazaStructure = GameObject.Instantiate(this.Game.Store.screens.FirstOrDefault(x => x.name == "BazaUpgrade").prefab);

                // Each profile structure becomes a place keyed by its id. Ids containing building
                // go to building places and ids containing cannon to cannon places, so an id
                // containing both lands in both lists and one containing neither is left out.
                var buildingPlaces = this.Game.User.Info.Value.Baza.Structures.ConvertAll(x => new Battleships.Baza.BuildingPlace {nameKey = x.id, numePlace = x.place});

                Battleships.Baza.BazaSpawnData bazaSpawnData = new Battleships.Baza.BazaSpawnData()
                {
                    buildingMode = true,
                    buildingPlaces =  buildingPlaces.FindAll(x => x.nameKey.Contains("building")),
                    cannonPlaces = buildingPlaces.FindAll(x => x.nameKey.Contains("cannon")),
                    baseSide = Side.First
                };

                this.bazaUpgrade = new Battleships.Baza.BazaUpgrade(bazaStructure,
                    new Battleships.Baza.Baza(bazaStructure.GetComponent<Battleships.Baza.BazaUpgradeRenderSettings>().modelBaza,
                        this.Game.Store.bazaData, bazaSpawnData), this.Game.Store.bazaUpgradeData,this.Game.User.Info.Value);

                this.muteListener = (isOpen)=>
                {
                    this.bazaUpgrade.Mute(isOpen);
                };
                this.downMenuRender.OpenBaza.onValueChanged.AddListener(this.muteListener);

            }

            // Callbacks are assigned with = on each load, replacing earlier handlers; the tutorial
            // later adds its own with +=.
            this.bazaUpgrade.Activate();

            // Sends the purchase without waiting for the reply and clears the bottom-menu marker.
            this.bazaUpgrade.onUpgradeStart = (place, id) =>
            {
                this.Game.Server.BuyUpgradeForBaza(this.Game.User.Info.Value.ID, id, place, x => { });
                this.downMenuRender.MarkerOpenBaza(false);

                // A local notification is scheduled only for upgrades with more than 120 seconds
                // left; stopping id 10 first replaces any earlier one. Example: timeLeft 300 gives
                // 550.
                if (this.bazaUpgrade.CurrentUpgradeState != null && this.bazaUpgrade.CurrentUpgradeState.timeLeft > 120f)
                {
                    // Notification errors are caught and sent as a log, so the rest of the start
                    // handler is unaffected.
                    try
                    {
                        GameStates.Game.Notify.StopNotify(10);
                        GameStates.Game.Notify.StartNotify(10, (int)this.bazaUpgrade.CurrentUpgradeState.timeLeft + 250,
                            "Sky Battleships", "Notify.BuildingFinished", "Notify.BuildingFinishedShort");
                    }
                    catch (Exception e)
                    {
                        Game.SendLog("ExceptionNotify", e.Message, e.StackTrace).Run();
                    }
                }
            };

            // On completion the pending notification is cancelled, upgrade status is sent with no
            // callback, the marker is restored and the building achievements are rechecked.
            this.bazaUpgrade.onUpgradeFinished = (place, id) =>
            {
                GameStates.Game.Notify.StopNotify(10);
                this.Game.Server.StatusUpgrades(this.Game.User.Info.Value.ID,null);
                this.downMenuRender.MarkerOpenBaza(true);
                AchievmentBatleships.Update("FirstUpgradeIsland", this.Game.User);
                AchievmentBatleships.Update("Build12", this.Game.User);
                AchievmentBatleships.Update("BuildCannon8", this.Game.User);
                AchievmentBatleships.Update("UpgradeCannon8", this.Game.User);
                AchievmentBatleships.Update("Build12Fort", this.Game.User);
            };

            // Boost cancels the pending notification, then asks the server. On ok the view is
            // reset and the same upgrade rerun with zero time left, and the profile is reloaded to
            // refresh flags and gold; any other reply shows the no-resource message. Both branches
            // offer the ad button when the player has more than two wins and an ad is ready.
            this.bazaUpgrade.onBoost = state =>
            {
                try
                {
                    GameStates.Game.Notify.StopNotify(10);
                }
                catch (Exception e)
                {
                    Game.SendLog("ExceptionNotify", e.Message, e.StackTrace).Run();
                }
                this.Game.Server.BoostUpgrade(this.Game.User.Info.Value.ID, state.place, x =>
                {
                    if (x.ToLower() == "ok")
                    {
                        // The reply can arrive after OnLeave has nulled bazaUpgrade, hence the
                        // check.
                        if (this.bazaUpgrade != null)
                        {
                            this.bazaUpgrade.Reset();
                            this.bazaUpgrade.RunUpgrade(
                                new Battleships.Baza.UpgradeState
                                { id = state.id, place = state.place, timeLeft = 0 });
                        }
                        this.Game.Server.LoadPlayerProfile(this.Game.User.Info.Value.ID, t =>
                        {
                            if (t.Stats.FightsWin == 1 && t.Stats.BazaUpgradesUseBoost == 2)
                            {
                                Logger.Log.AddAction("UpgradeBaza", "StartBoost", "1");
                            }
                            this.Game.User.Info.SetValueAndForceNotify(t);
                            this.topMenuResource?.SetFlags(this.Game.User.Info.Value.Experience, false);
                            this.topMenuResource?.SetGold(this.Game.User.Info.Value.MoneyPoint, false);
                        });

                        if (this.Game.User.Info.Value.Stats.FightsWin > 2 && this.Game.Advertisement.IsCanShow("REWARD"))
                        {
                            this.ShowButtonAds();
                        }
                    } else
                    {
                        if (this.bazaUpgrade != null)
                        {
                            this.bazaUpgrade.ShowNoResource();
                        }

                        if (this.Game.User.Info.Value.Stats.FightsWin > 2 && this.Game.Advertisement.IsCanShow("REWARD"))
                        {
                            this.ShowButtonAds();
                        }
                    }
                });
            };
            // Resumes upgrades recorded in the profile; time left is the total duration minus the
            // seconds since timeStart in UTC. Example: 600 seconds total, started 200 seconds ago,
            // gives 400; an upgrade whose duration has passed gives a negative value.
            this.Game.User.Info.Value.Baza.Structures.ForEach(x =>
            {
                if (x.upgrade != null)
                {
                    this.bazaUpgrade.SelectBuilding(x.place, x.upgrade.id);
                    this.bazaUpgrade.RunUpgrade(new Battleships.Baza.UpgradeState {id = x.upgrade.id, place = x.place,
                        timeLeft = x.upgrade.totalDurationSeconds - (float)(DateTime.UtcNow - x.upgrade.timeStart).TotalSeconds});
                }
            });
            // Achievements are checked on each load as well as when an upgrade finishes.
            AchievmentBatleships.Update("FirstUpgradeIsland", this.Game.User);
            AchievmentBatleships.Update("Build12", this.Game.User);
            AchievmentBatleships.Update("BuildCannon8", this.Game.User);
            AchievmentBatleships.Update("UpgradeCannon8", this.Game.User);
            AchievmentBatleships.Update("Build12Fort", this.Game.User);
            // A player who has never started an upgrade gets the tutorial; otherwise the marker
            // shows only while nothing is upgrading.
            if (this.Game.User.Info.Value.Stats.BazaUpgradesStart == 0)
            {
                this.tutorial = new Task(this.Tutorial());
            }
            else
            {
                this.downMenuRender.MarkerOpenBaza(!this.bazaUpgrade.IsUpgrading);
            }

            // Places the view as screen index 1 of the scroller.
            this.scroller.SetPositionScreen(1, this.bazaUpgrade.RootScreen);

            // The shop button needs more than four wins and opens the top menu's gold top-up.
            if (this.Game.User.Info.Value.Stats.FightsWin > 4)
            {
                this.bazaUpgrade.ShowButtonShop(this.topMenuResource.onTopUpGold);
            }

            Logger.Log.AddAction("BazaUpgrade", "Load", "Finished");

            this.loaded?.Invoke();
        }

        /// <summary>
        /// Loops until OnLeave stops taskRewardVideo, first after two seconds and then every ten.
        /// It requests a reward ad when none is loading, ready or showing. It shows the ad button
        /// only when the view exists, the player has more than two wins, an ad is ready and none is
        /// showing, and hides it otherwise.
        /// </summary>
        private IEnumerator UpdateRewardStatus()
        {
            yield return new WaitForSeconds(2f);
            while (true)
            {
                if (!this.Game.Advertisement.IsLoading("REWARD") && !this.Game.Advertisement.IsCanShow("REWARD") && !this.Game.RewardVideo.IsRewardShow)
                {
                    this.Game.Advertisement.Load("UpgradeBaza", "REWARD");
                }

                if (this.bazaUpgrade != null && this.Game.User.Info.Value.Stats.FightsWin > 2 && this.Game.Advertisement.IsCanShow("REWARD") &&
                    this.Game.RewardVideo != null && !this.Game.RewardVideo.IsRewardShow)
                {
                    this.ShowButtonAds();
                }
                else
                {
                    this.bazaUpgrade?.HideButtonAdvertisement();
                }

                yield return new WaitForSeconds(10f);
            }
        }

        /// <summary>
        /// Clicking the button logs and plays a gold reward video. A completed view increments
        /// countUnlocksItemFromLastFight in PlayerPrefs and hides the button. A gold reward sets
        /// the top-menu display to current gold plus reward.gold, passing true; the profile itself
        /// is not changed here.
        /// </summary>
        private void ShowButtonAds()
        {
            this.bazaUpgrade.ShowButtonAdvertisement(
                () =>
                {
                    Logger.Log.AddAction("BazaUpgrade", "Open", "Ads");
                    this.Game.RewardVideo.Show("BazaUpgrade", "gold", (x) =>
                    {
                        if (x)
                        {
                            PlayerPrefs.SetInt("countUnlocksItemFromLastFight",
                                PlayerPrefs.GetInt("countUnlocksItemFromLastFight", 0) + 1);
                            this.bazaUpgrade.HideButtonAdvertisement();
                        }
                    }, (x, reward) =>
                    {
                        if (x == "gold")
                        {
                            {
                                 topMenuResource?.UpdateSibling();
                                int gold = this.Game.User.Info.Value.MoneyPoint + reward.gold;
                                topMenuResource?.SetGold(gold, true);
                            }
                        }
                    });
                }
            );
        }

        /// <summary>
        /// Each tutorial step shows a tip, waits for one event from the screen, then unsubscribes
        /// before moving on; the last tip hides when a place is next selected. Dragging stays
        /// disabled until the last step.
        /// </summary>
        IEnumerator Tutorial()
        {
            this.bazaUpgrade.View.Draggable = false;
            StoreTips.Show("Tip.SelectBuilding");

            bool tipStatus = false;
            Action<int, string> action = (x, y) =>
            {
                StoreTips.Hide("Tip.SelectBuilding");
                tipStatus = true;
            };
            this.bazaUpgrade.onSelectPlace += action;
            while (!tipStatus)
            {
                yield return null;
            }
            yield return null;
            StoreTips.Show("Tip.Build");
            this.bazaUpgrade.onSelectPlace -= action;

            tipStatus = false;
            action = delegate(int i, string s)
            {
                Logger.Log.AddAction("UpgradeBaza", "StartBuild", "0");
                StoreTips.Hide("Tip.Build");
                tipStatus = true;
            };
            this.bazaUpgrade.onUpgradeStart += action;
            while (!tipStatus)
            {
                yield return null;
            }

            yield return null;

            // Waits 1.5 seconds after the build starts before showing the boost tip.
            yield return new WaitForSeconds(1.5f);
            StoreTips.Show("Tip.Boost");
            this.bazaUpgrade.onUpgradeStart -= action;

            tipStatus = false;
            action = (i1, s1) =>
            {
                Logger.Log.AddAction("UpgradeBaza", "StartBoost", "0");
                StoreTips.Hide("Tip.Boost");
                tipStatus = true;
            };
            // The boost step completes on onUpgradeFinished, not on onBoost.
            this.bazaUpgrade.onUpgradeFinished += action;

            while (!tipStatus)
            {
                yield return null;
            }

            yield return null;

            StoreTips.Show("Tip.CompleteBuild");
            this.bazaUpgrade.onUpgradeFinished -= action;


            tipStatus = false;
            action = (i1, s1) =>
            {
                StoreTips.Hide("Tip.CompleteBuild");
                tipStatus = true;
            };
            this.bazaUpgrade.onSelectPlace += action;

            tipStatus = false;
            this.bazaUpgrade.View.Draggable = true;
        }

        IEnumerator GoToLeaderboard()
        {
            if (!this.onceClick)
            {
                this.onceClick = true;
                yield return new WaitForSeconds(0.2f);
                this.Game.LoadForm2.Open();
                this.Game.StateControllerGame.SetState<StateLobby>();
                yield return new WaitForSeconds(0.1f);
                this.tutorial?.Stop();
                this.bazaUpgrade?.Deactivate();
                this.bazaUpgrade?.Destroy();
                this.bazaUpgrade = null;
            }
        }

        public override void Update()
        {
            base.Update();
        }
    }
}
