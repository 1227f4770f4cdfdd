/*
 * Runs the leaderboard lobby state. On entry it starts ambient audio and a loading coroutine that
 * fetches the player's rank, a window of scores around it and a fresh profile, then builds the
 * lobby, bottom menu, resource bar and battle curtain. The coroutine then picks a default attack
 * target, shows first-time tips and a base marker, and queues pop-ups for newly unlocked upgrades.
 * The onceCallButton flag is shared by the base and attack handlers so that only one transition
 * starts; both destroy every render before switching to the next state.
 */
using Battleships;
using Battleships.Baza;
using Battleships.Modes;
using CommanderData;
using Helpers;
using SoundSystem;
using System;
using System.Collections;
using System.Linq;
using UnityEngine;
using Logger = Helpers.Logger;

namespace GameStates
{
    public class StateLeaderboads : StateGameBase
    {
        /// <summary>
        /// Coroutine task built on entry from LoadData; OnLeave stops it so loading does not go on
        /// after the state is left.
        /// </summary>
        public TaskManager.Task loading;

        /// <summary>
        /// Render handles created inside LoadData. They stay null until loading reaches them, so
        /// the exit paths destroy them with null-conditional calls.
        /// </summary>
        private LobbyRender renderLobby;
        private DownmenuRender renderDownMenu;
        private TopMenuRender topMenuResource;
        private CurtainBattleRender curtain;
        /// <summary>
        /// Guard shared by GoToBazaScreen and GoToAttack: the first handler to run sets it and the
        /// other returns at once. Only a cancelled attack dialog resets it; OnEnter clears it for
        /// the next visit.
        /// </summary>
        public bool onceCallButton;

        public StateLeaderboads(Game Game) : base(Game)
        {
        }

        public override void OnEnter()
        {
            base.OnEnter();
            // The task is kept in a field so that OnLeave can stop it.
            loading = new TaskManager.Task(LoadData());
            onceCallButton = false;
            AudioController.Play("ambientTavern", 0.5f);
            AudioController.Play("ambientPirates", 0.5f);
        }

        public override void OnLeave()
        {
            // The loading task is stopped before the base leave logic runs, so that a
            // half-finished load does not keep building UI.
            loading?.Stop();
            base.OnLeave();
            AudioController.Stop("ambientTavern", 0.5f);
            AudioController.Stop("ambientPirates", 0.5f);
        }

        private IEnumerator LoadData()
        {
            Logger.Log.AddAction("Leaderboads", "StartLoad", "Scores");

            // Stays -1 if the rank request fails. The window below is then -7..9, and Rows clamps
            // its start to 0.
            int currentPosition = -1;
            // The server returns a zero-based rank, which is shifted to one-based. For example, 20
            // becomes position 21.
            yield return Game.Server.LoadPositionOrMax("betaflags", Game.User.Info.Value.ID,
                    Game.User.Info.Value.Experience)
                .OnOk(x => currentPosition = x + 1)
                .OnError(null, true, 1f)
                .Run();

            var lists = new System.Collections.Generic.List<FlagStats>();
            // The window runs from six positions above the player to ten below. At position 21,
            // scores 15..31 are requested, and Rows numbers them from 16, so the player's entry
            // lands on 21.
            var h1 = 6;
            var h2 = 10;
            yield return Game.Server.LoadScores("betaflags", currentPosition - h1, currentPosition + h2)
                .OnOk(x => lists = x)
                .OnError(null, true, 1f)
                .Run();

            LeaderboardRender.Row render2;
            var renders = Rows(Game, lists, currentPosition - h1, out render2);

            // The profile is refreshed here so that the Experience, Stats, Baza and MoneyPoint
            // reads below use current values. The rank request above still used the values cached
            // before this refresh.
            yield return Game.Server.LoadPlayerProfile(Game.User.Info.Value.ID, x => { Game.User.Info.SetValueAndForceNotify(x); }).WaitFinished();

            renderLobby = new LobbyRender(Game.Store.screens.FirstOrDefault(x => x.name == "Lobby").prefab);
            renderLobby.Show();
            renderLobby.Leaderboard.Show();
            // The position saved on the previous visit, or 0 on the first visit, is passed to the
            // board along with the new rows. It is overwritten with the current position right
            // after.
            renderLobby.Leaderboard.SetRows(renders, render2, PlayerPrefs.HasKey("LastPosLeaderboad") ? PlayerPrefs.GetInt("LastPosLeaderboad") : 0, 5);
            Game.LoadForm.Hide();

            // Tapping attack on a leaderboard row goes through the same guarded GoToAttack path as
            // the StartFight button.
            renderLobby.Leaderboard.AttackAtPlayer += (idUser, name) =>
            {
                new TaskManager.Task(GoToAttack(idUser, name));
            };

            PlayerPrefs.SetInt("LastPosLeaderboad", render2.position);
            PlayerPrefs.Save();

            // The default target is the row ranked directly above the player, falling back to the
            // row directly below. At position 21, row 20 is tried and then row 22; if neither
            // exists, both values stay null.
            int pNextPlayer = render2.position - 1;
            Battleships.Modes.LeaderboardRender.Row renderNextPlayer = renders.FirstOrDefault(x => x.position == pNextPlayer);
            string defultUserForAttack = renderNextPlayer?.idUser;
            string defultNameUserForAttack = renderNextPlayer?.namePlayer;

            pNextPlayer = render2.position + 1;
            if (string.IsNullOrEmpty(defultUserForAttack))
            {
                defultUserForAttack = renders.FirstOrDefault(x => x.position == pNextPlayer)?.idUser;
                defultNameUserForAttack = renders.FirstOrDefault(x => x.position == pNextPlayer)?.namePlayer;
            }

            renderDownMenu = new DownmenuRender(Game.Store.screens.FirstOrDefault(x => x.name == "Downmenu").prefab);

            // The curtain is placed at the StartFight button's screen position and closed at once
            // with Close(true), before any fight starts.
            curtain = new CurtainBattleRender(
                Game.Store.screens.FirstOrDefault(x => x.name == "Curtain").prefab,
                renderLobby.StartFight.gameObject.GetComponent<RectTransform>().position);

            curtain.Close(true);

            // The base toggle gets a handler only when the player has experience; otherwise it is
            // disabled. StartFight is wired to the default target in both cases.
            if (Game.User.Info.Value.Experience > 0)
            {
                renderDownMenu.OpenShipUpgrader.interactable = false;
                renderDownMenu.OpenBaza.onValueChanged.AddListener((x) =>
                {
                    if (x)
                        new TaskManager.Task(GoToBazaScreen());
                });
                renderLobby.StartFight.onClick.AddListener(() =>
                {
                    new TaskManager.Task(GoToAttack(defultUserForAttack, defultNameUserForAttack));
                });
            }
            else
            {
                renderDownMenu.OpenShipUpgrader.interactable = false;
                renderDownMenu.OpenBaza.interactable = false;
                renderLobby.StartFight.onClick.AddListener(() =>
                {
                    new TaskManager.Task(GoToAttack(defultUserForAttack, defultNameUserForAttack));
                });
            }

            Logger.Log.Info("Leaderboads_StartLoad_ResourceInfo");
            topMenuResource = new TopMenuRender(Game.Store.screens.FirstOrDefault(x => x.name == "ResourceInfo").prefab);
            topMenuResource.SetFlags(Game.User.Info.Value.Experience, false);
            topMenuResource.SetGold(Game.User.Info.Value.MoneyPoint, false);
            Logger.Log.Info("ResourceInfo_FinishedLoad_ResourceInfo");

            Game.LoadForm2.Close();

            // Waits one frame before the tips are shown.
            yield return null;

            // Picks at most one tip. A player with no wins gets a fight tip, worded by whether any
            // fight was finished. A player with wins but no base upgrades started gets the base
            // tip. Each tip is hidden by the control it points to.
            if (Game.User.Info.Value.Stats.FightsWin == 0)
            {
                if (Game.User.Info.Value.Stats.FightsFinish > 0)
                {
                    StoreTips.Show("Tip.TryEnterFight");
                    renderLobby.StartFight.onClick.AddListener(() => StoreTips.Hide("Tip.TryEnterFight"));
                }
                else
                {
                    StoreTips.Show("Tip.EnterFight");
                    renderLobby.StartFight.onClick.AddListener(() => StoreTips.Hide("Tip.EnterFight"));
                }
            }
            else
            {
                if (Game.User.Info.Value.Stats.BazaUpgradesStart == 0)
                {
                    StoreTips.Show("Tip.EnterBaza");
                    renderDownMenu.OpenBaza.onValueChanged.AddListener((x) => { if (x) StoreTips.Hide("Tip.EnterBaza"); });
                }
            }
            Logger.Log.AddAction("Leaderboads", "FinishedLoad", "Scores");

            // The stored build finish time is parsed and compared with UtcNow; the base marker is
            // on once that time has passed. With no stored time, the marker is turned on only when
            // no base structure has an upgrade set.
            if(PlayerPrefs.HasKey("Time Finish Build"))
            {
                if(DateTime.Parse(PlayerPrefs.GetString("Time Finish Build")) < DateTime.UtcNow)
                {
                    renderDownMenu.MarkerOpenBaza(true);
                }
                else
                {
                    renderDownMenu.MarkerOpenBaza(false);
                }
            }
            else
            {
                if (!Game.User.Info.Value.Baza.Structures.Exists(x => x.upgrade != null))
                {
                    renderDownMenu.MarkerOpenBaza(true);
                }
            }

            // Unlock pop-ups run as their own task, so LoadData finishes without waiting for them
            // to be dismissed.
            new TaskManager.Task(ShowUnclockItem());
        }

        /// <summary>
        /// The board's rows from position pos + 1 on, and render2, the player's own row (appended
        /// when the player is not among them); StateLobby builds its board from them too.
        /// </summary>
        public static System.Collections.Generic.List<LeaderboardRender.Row> Rows(Game Game, System.Collections.Generic.List<FlagStats> lists, int pos, out LeaderboardRender.Row render2)
        {
            // Row positions are one-based and continuous: entry i gets pos + i + 1. For pos 15 and
            // 17 entries, positions run 16..32.
            var renders = new System.Collections.Generic.List<LeaderboardRender.Row>();
            render2 = null;
            if (pos < 0)
            {
                pos = 0;
            }

            for (int i = 0; i < lists.Count; i++)
            {
                var render = new LeaderboardRender.Row
                {
                    namePlayer = lists[i].NameUser,
                    position = pos + i + 1,
                    score = lists[i].Score,
                    idUser = lists[i].IDUser,
                };

                renders.Add(render);
                // The player's row is a separate copy, so render2 can be passed apart from the
                // list. An appended row has no idUser set.
                if (lists[i].IDUser == Game.User.Info.Value.ID)
                {
                    render2 = new LeaderboardRender.Row();
                    render2.idUser = lists[i].IDUser;
                    render2.position = render.position;
                    render2.namePlayer = render.namePlayer;
                    render2.score = render.score;
                }
            }

            // If the player is not in the loaded window, a row is appended one past the last row.
            // With an empty list, the row takes the first position after the window start.
            if (render2 == null)
            {
                render2 = new LeaderboardRender.Row
                {
                    namePlayer = Game.User.Info.Value.Name,
                    position = pos + renders.Count + 1,
                    score = Game.User.Info.Value.Experience,
                };
                renders.Add(render2);
            }
            return renders;
        }

        private IEnumerator ShowUnclockItem()
        {
            // Collects the upgrades whose requiredExp is below the player's experience and that
            // have no "Showed" + id flag. Each flag is written while collecting, so every upgrade
            // is queued once even if its pop-up is never dismissed.
            System.Collections.Generic.List<UpgradeInfoData> listUpgrades = new System.Collections.Generic.List<UpgradeInfoData>();
            Game.Store.bazaUpgradeData.upgrades.ForEach(x => {

                if (x.requiredExp < Game.User.Info.Value.Experience)
                {
                    int isShowed = PlayerPrefs.GetInt("Showed" + x.id, 0);
                    if(isShowed == 0)
                    {
                        PlayerPrefs.SetInt("Showed" + x.id, 1);
                        listUpgrades.Add(x);
                    }
                }
            });
            // Shows the queued upgrades one at a time, in store order. An id containing
            // "building", in any letter case, uses the NewBuilding screen; any other id uses
            // NewCannon. The loop waits frame by frame until the pop-up's Ok or close callback
            // sets nextItem.
            while (listUpgrades.Count > 0)
            {
                UpgradeInfoData data = listUpgrades.First();
                bool nextItem = false;
                if (data.id.ToLower().Contains("building"))
                {
                    NewShipRender newBuilding = new NewShipRender(Game.Store.screens.FirstOrDefault(screen => screen.name == "NewBuilding").prefab);
                    newBuilding.Show();
                    newBuilding.Open(data.id);
                    AudioController.Play("unlock_newitem");
                    newBuilding.Ok.AddListener(() => 
                    {
                        newBuilding.Close(() => 
                        {
                            nextItem = true;
                            newBuilding.Destroy();
                        }); 
                    });
                }
                else
                {
                    NewShipRender newCannon = new NewShipRender(Game.Store.screens.FirstOrDefault(screen => screen.name == "NewCannon").prefab);
                    newCannon.Show();
                    newCannon.Open(data.id);
                    AudioController.Play("unlock_newitem");
                    newCannon.Ok.AddListener(() => 
                    {
                        nextItem = true;
                        newCannon.Close(() => 
                        {
                            nextItem = true;
                            newCannon.Destroy();
                        }); 
                    });
                }
                // The entry is removed before waiting, so the next pass takes the following
                // upgrade.
                listUpgrades.RemoveAt(0);
                while (!nextItem)
                {
                    yield return null;
                }
            }
        }

        private IEnumerator GoToBazaScreen()
        {
            // The guard is not reset on this path, because the state changes at the end.
            if (!onceCallButton)
            {
                onceCallButton = true;
                yield return new WaitForSeconds(0.3f);

                Logger.Log.AddAction("Leaderboads", "PressOpen", "Baza");

                Game.LoadForm2.Open();
                yield return new WaitForSeconds(0.1f);

                // Every lobby render is destroyed before the state switches to StateBazaUpgrade,
                // while LoadForm2 covers the screen.
                renderLobby?.Destroy();
                topMenuResource?.Destroy();
                renderDownMenu?.Destroy();
                curtain?.Destroy();

                Game.StateControllerGame.SetState<StateBazaUpgrade>();

                yield return new WaitForSeconds(0.2f);
            }
        }

        private IEnumerator GoToAttack(string idUserEnemy, string nameEnemy)
        {
            if (!onceCallButton)
            {
                onceCallButton = true;
                AttackRender renderAttack = new AttackRender(Game.Store.screens.FirstOrDefault(x => x.name == "Attack").prefab);
                renderAttack.Show();
                bool attack = false;
                bool cancel = false;
                // The first callback is the cancel path: it closes the dialog and clears the guard
                // so another attack can be chosen. The second callback confirms the attack.
                renderAttack.Open(() =>
                {
                    renderAttack.Close();
                    onceCallButton = false;
                    cancel = true;
                }, () =>
                {
                    attack = true;
                }, Game.User.Info.Value.Name, nameEnemy);
                SoundPlayer.PlaySound("fight");

                // Polls each frame until the attack is confirmed. After a cancel, it waits 0.8
                // seconds, destroys the dialog and ends without changing state.
                while (!attack)
                {
                    yield return null;
                    if (cancel)
                    {
                        yield return new WaitForSeconds(0.8f);
                        renderAttack?.Destroy();
                        yield break;
                    }
                }

                renderAttack.Close();

                curtain = new CurtainBattleRender(
                    Game.Store.screens.FirstOrDefault(x => x.name == "Curtain").prefab,
                    renderLobby.StartFight.gameObject.GetComponent<RectTransform>().position);
                curtain.Open();

                // Clearing the row handler stops leaderboard taps from starting a second attack
                // while the battle loads.
                renderLobby.Leaderboard.AttackAtPlayer = null;

                onceCallButton = true;

                Logger.Log.AddAction("Leaderboads", "PressAttack", "AtUser");
                Logger.Log.Info("UserID = " + idUserEnemy);
                Game.LoadForm2.Open();
                yield return new WaitForSeconds(0.1f);

                // For the first ten fights, an extra action is logged with the fight count
                // appended, such as "AtUser3".
                if (Game.User.Info.Value.Stats.FightsStart < 10)
                {
                    Logger.Log.AddAction("Leaderboads", "PressAttack", "AtUser" + Game.User.Info.Value.Stats.FightsStart);
                }

                renderAttack?.Destroy();
                topMenuResource?.Destroy();
                renderLobby?.Destroy();
                renderDownMenu?.Destroy();
                curtain?.Destroy();

                // After the state switch, the coroutine waits 1.2 seconds before fetching the new
                // state. The cast yields null if the state is not StateBattle, and the
                // null-conditional call then skips the attack.
                Game.StateControllerGame.SetState<StateBattle>();

                yield return new WaitForSeconds(1.2f);

                StateBattle state = Game.StateControllerGame.State as StateBattle;
                state?.Attack(idUserEnemy, () =>
                {
                });
            }
        }

        public override void Update()
        {
            base.Update();
        }
    }
}
