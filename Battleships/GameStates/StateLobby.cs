/*
 * Runs the lobby that a player sees after logging in or after a fight. It builds a leaderboard
 * with a preselected opponent, the base-upgrade screen, the ship upgrader and the shop, and leaves
 * either for a battle or for a fresh login. OnEnter creates the scroller and starts
 * RestartLoadlooby, which awaits LoadLeaderboadData first, because that coroutine creates
 * lobbyRender, renderDownMenu and topMenuResource, which every later step uses. If the leaderboard
 * load stops early, WaiteInternetConnect pings the server until it answers and then restarts the
 * whole sequence. GoToAttack and GoToChangeUser tear the renders down before switching state.
 */
using System.Linq;
using SteamBattleLevelGenerator;
using CommanderData;
using UnityEngine;
using UnityEngine.Networking;
using UISystem;
using Battleships.User;
using Battleships.Modes;
using System.Collections;
using SoundSystem;
using Battleships.Resources;
using Platforms;
using MainPlayerData;
using Battleships.Advertisement;
using Battleships.Baza;
using Battleships;
using Battleships.UpgraderShips;
using static GameStates.Store;
using static Platforms.Post;
namespace GameStates
{
	/// <summary>
	/// A state of the game's state controller. Its render fields stay null until the loading
	/// coroutines create them, and GoToAttack sets them back to null.
	/// </summary>
	public class StateLobby : StateGameBase
	{
		/// <summary>
		/// Reads the observable's current value on each access, so after SetValueAndForceNotify
		/// replaces the profile, this returns the new object.
		/// </summary>
		private CommanderData.CommanderInfo UserInfo
		{
			get
			{

				return this.Game.User.Info.Value;
			}
		}
		/// <summary>
		/// Goes through UserInfo, so after a profile reload it yields the reloaded parts list
		/// rather than a cached one.
		/// </summary>
		public System.Collections.Generic.List<CommanderData.PartShipData> ListShipParts
		{
			get
			{

				return this.UserInfo.PartsShip;
			}
		}
		/// <summary>
		/// Holds the task that RestartLoadlooby is waiting on: first the leaderboard load, later
		/// CompletionLoading. OnLeave stops whichever one is stored.
		/// </summary>
		public TaskManager.Task loading;
		/// <summary>
		/// The lobby, down-menu and top-menu renders are created in LoadLeaderboadData; the others
		/// are created in later loading steps or on demand.
		/// </summary>
		private Battleships.Modes.LobbyRender lobbyRender;
		private Battleships.Modes.ChangeNicknameRender changeNickname;
		private Battleships.Modes.DownmenuRender renderDownMenu;
		private Battleships.Modes.TopMenuRender topMenuResource;
		private Battleships.Modes.CurtainBattleRender curtain;
		private StateBazaUpgrade stateBazaUpgrade;
		private Battleships.UpgraderShips.UpgradeShipRender upgradeShipRender;
		private Battleships.Modes.ScrollerScreens mainScroller;
		private Battleships.Modes.Review review;
		private Battleships.User.ItemUnlock.ProgressUnlockItemRender renderProgressUnlockItem;
		/// <summary>
		/// Guards GoToAttack so only one attack dialog runs at a time. A cancel clears it;
		/// confirming an attack leaves it set.
		/// </summary>
		public bool onceCallButton;
		public StateLobby(Game Game) : base(Game)
		{
		}
		public override void OnEnter()
		{
			base.OnEnter();
			// The scroller is created before any loading starts, because LoadLeaderboadData and
			// LoadShipUpgrader place their screens into it at positions 0 and -1.
			this.mainScroller = new Battleships.Modes.ScrollerScreens(this.Game.Store.screens.FirstOrDefault((Store.ScreenData x) => x.name == "MainScroller").prefab, 1040f);
			new TaskManager.Task(this.RestartLoadlooby(), true);
			this.onceCallButton = false;
		}
		/// <summary>
		/// Drives the loading steps in a fixed order. Base upgrades, unlock popups, ship upgrader
		/// and shop each run only after the previous step finishes, and the input listeners are
		/// wired only after the down menu and the upgrader exist.
		/// </summary>
		private System.Collections.IEnumerator RestartLoadlooby()
		{
			this.loading = new TaskManager.Task(this.LoadLeaderboadData(), true);
			this.loading.Finished += delegate(bool manual)
			{



				if (manual)
				{



				}
			};
			// The leaderboard load also builds lobbyRender, renderDownMenu and topMenuResource, so
			// it must finish before anything below reads them.
			yield return this.loading.WaitFinished();
			// A board that failed to load leaves the lobby unbuilt: wait for the server, then load
			// again.
			if (this.lobbyRender == null)
			{
				new TaskManager.Task(this.WaiteInternetConnect(), true);
				yield break;
			}
			this.Game.LoadForm.Progress(0.9f, 1f);
			// StateBazaUpgrade signals readiness through its callback; WaitUntil polls the flag
			// every frame until that callback has run.
			bool bazaLoading = false;
			this.stateBazaUpgrade = new StateBazaUpgrade(this.Game, this.topMenuResource, this.renderDownMenu, this.mainScroller, delegate
			{
				bazaLoading = true;
			});
			this.stateBazaUpgrade.OnEnter();
			yield return new UnityEngine.WaitUntil(() => bazaLoading);
			// After a fight, a short-lived progress panel is shown under the loading screen's
			// root. It is started without being awaited, so the steps below run alongside it.
			if (this.Game.User.lastFight != null)
			{
				new TaskManager.Task(this.ShowProgressUnlockItem("Loading2(Clone)/RootForUnlockItem", true), true);
			}
			yield return new TaskManager.Task(this.ShowUnlockItem(), true).WaitFinished();
			// LoadShipUpgrader reloads the profile, so it runs after the unlock popups, which read
			// experience from the profile loaded earlier.
			yield return new TaskManager.Task(this.LoadShipUpgrader(), true).WaitFinished();
			yield return new TaskManager.Task(this.LoadShop(), true).WaitFinished();
			AchievmentBatleships.Update("BigFleet", this.Game.User);
			this.mainScroller.BindDownMenu(this.renderDownMenu);
			// The three open events are logged for analytics only while the player has at most 10
			// wins.
			if (this.Game.User.Info.Value.Stats.FightsWin <= 10)
			{
				this.mainScroller.onOpenBaza += delegate
				{
					Helpers.Logger.Log.AddAction("UpgradeBaza", "Open", this.Game.User.Info.Value.Stats.FightsWin.ToString());
				};
				this.mainScroller.onOpenUpShip += delegate
				{
					Helpers.Logger.Log.AddAction("UpgradeShip", "Open", this.Game.User.Info.Value.Stats.FightsWin.ToString());
				};
				this.mainScroller.onOpenLeaderboad += delegate
				{
					Helpers.Logger.Log.AddAction("Leaderboad", "Open", this.Game.User.Info.Value.Stats.FightsWin.ToString());
				};
			}
			// The lobby starts muted; from then on its mute state follows the leaderboard toggle's
			// value.
			this.lobbyRender.Mute(true);
			this.renderDownMenu.OpenLeaderboad.onValueChanged.AddListener(delegate(bool x)
			{
				// After exactly one win, opening the leaderboard swaps the tip pointing to it for
				// the next tutorial tip.
				if (this.Game.User.Info.Value.Stats.FightsWin == 1)
				{
					Battleships.StoreTips.Hide("Tip.CanEnterLeaderboad");
					Battleships.StoreTips.Show("Tip.EnterFight2");
				}
				this.lobbyRender.Mute(x);
			});
			this.renderDownMenu.OpenShipUpgrader.onValueChanged.AddListener(delegate(bool x)
			{
				if (this.Game.User.Info.Value.Stats.FightsWin == 1)
				{
					Battleships.StoreTips.Hide("Tip.EnterUpgradeShip");
				}
				// The upgrader's mute state follows the ship-upgrader toggle in the same way.
				this.upgradeShipRender.Mute(x);
			});
			// Stored in loading so that leaving the state during the final step stops it.
			this.loading = new TaskManager.Task(this.CompletionLoading(), true);
			yield return this.loading.WaitFinished();
			// The review screen is created only after the lobby is fully shown, and it is given
			// the player's current experience.
			this.review = new Battleships.Modes.Review(this.Game.Store.screens.FirstOrDefault((Store.ScreenData x) => x.name == "Review").prefab);
			this.review.ScoreUser(this.Game.User.Info.Value.Experience);
			yield break;
		}
		/// <summary>
		/// Builds the ship upgrader and wires two actions. onSetupPart buys a rank with gold;
		/// onUsePart spends a part the player owns. Both change local state first, send the change
		/// to the server, and roll the local change back if the server reports an error or replies
		/// false.
		/// </summary>
		private System.Collections.IEnumerator LoadShipUpgrader()
		{
			System.Collections.Generic.List<CommanderData.GroupUnitInfo.Unit> units = new System.Collections.Generic.List<CommanderData.GroupUnitInfo.Unit>();
			// On failure only a log line is written, and User.allships keeps whatever value it had
			// before.
			yield return this.Game.Server.LoadShipsInfo().OnOk(delegate(System.Collections.Generic.List<CommanderData.GroupUnitInfo.Unit> x)
			{
				this.Game.User.allships = x;
			}).OnError(delegate(string x)
			{
				UnityEngine.Debug.Log("Error load data of ships");
			}).Run().WaitFinished();
			yield return this.Game.Server.LoadPlayerProfile2(this.Game.User.Info.Value.ID).OnOk(delegate(CommanderData.CommanderInfo x)
			{
				this.Game.User.Info.SetValueAndForceNotify(x);
			}).OnError(delegate(string x)
			{
				UnityEngine.Debug.Log("Error load profile");
			}, true, 1f)
				.Run().WaitFinished();
			// The upgrader is given the full ship catalogue here; units is then pointed at the
			// player's own fleet for the handlers below.
			units = this.Game.User.allships;
			this.upgradeShipRender = new Battleships.UpgraderShips.UpgradeShipRender(this.Game.Store.screens.FirstOrDefault((Store.ScreenData x) => x.name == "ShipUpgrader").prefab, UserInfo.Fleet.units.Units, units);
			this.mainScroller.SetPositionScreen(-1, upgradeShipRender.Root);
			upgradeShipRender.UpdateParts(ListShipParts);
			// The handlers capture this list object. A later profile reload swaps the profile but
			// not this list, so the handlers keep searching the fleet as it was when this line
			// ran.
			units = this.UserInfo.Fleet.units.Units;
			units.ForEach(delegate(CommanderData.GroupUnitInfo.Unit x)
			{
				upgradeShipRender.UpgradeSlots(x);
			});
			// The tutorial starts on the ship with id "shun" once the player holds more than 3
			// parts with id "attack".
			if (UserInfo.PartsShip.FirstOrDefault((CommanderData.PartShipData x) => x.ID == "attack").Count > 3)
			{
				upgradeShipRender.StartTutorial(units.FirstOrDefault((CommanderData.GroupUnitInfo.Unit x) => x.id.ToLower() == "shun"));
			}
			// The rank is raised only if MoneyPoint covers the cost and UpRank returns a positive
			// rank. Gold is deducted before the server replies and given back on an error or a
			// false reply. For example, 700 gold with a cost of 500 shows 200; a false reply
			// restores 700. The top-menu gold is redrawn only on success.
			upgradeShipRender.onSetupPart += delegate(string shipId, string detailTag)
			{
				CommanderData.GroupUnitInfo.Unit unit = units.FirstOrDefault((CommanderData.GroupUnitInfo.Unit x) => x.id.ToLower() == upgradeShipRender.GetCurrentKindShip.ToLower());
				int cost = CommanderData.PartShipUtils.Instance.CostSetupPart(detailTag);
				if (UserInfo.MoneyPoint >= cost)
				{
					int rank = CommanderData.PartShipUtils.Instance.UpRank(unit, detailTag);
					if (rank > 0)
					{
						upgradeShipRender.SetupDetailToShip(shipId, detailTag, rank, CommanderData.PartShipUtils.Instance.MaxRankForSlot(shipId, detailTag));
						upgradeShipRender.UpgradeSlots(unit);
						UserInfo.MoneyPoint -= cost;
						Game.Server.InstallPartShip(UserInfo.ID, upgradeShipRender.GetCurrentKindShip.ToLower(), detailTag).OnError(delegate(string x)
						{
							UserInfo.MoneyPoint += cost;
						}).OnOk(delegate(bool x)
						{
							if (!x)
							{

								UserInfo.MoneyPoint += cost;
							}
							else
							{
								this.topMenuResource?.SetGold(UserInfo.MoneyPoint, true);
								AchievmentBatleships.Update("FirstUpgradeShip", Game.User);
							}
						}).Run();
						if (rank > 0)
						{
							Battleships.UpgraderShips.CircleComplexyManager.My.UpgradeSlot(detailTag, upgradeShipRender.GetCurrentKindShip);
						}
					}
				}
				else
				{
					// When gold is short, players with more than 2 wins get the no-money screen
					// with a reward-video offer; players with fewer wins see nothing.
					if (Game.User.Info.Value.Stats.FightsWin > 2)
					{
						// The reward video object is created lazily and kept on Game, so it is
						// shared with other screens.
						if (Game.RewardVideo == null)
						{
							Game.RewardVideo = new Battleships.Advertisement.RewardVideo(Game);
						}
						upgradeShipRender.NoMoneyScreen.Open(Game.Advertisement.IsCanShow("REWARD"), 600, delegate
						{
							// IsRewardShow prevents a second video from starting while one is
							// already playing.
							if (!Game.RewardVideo.IsRewardShow)
							{
								Game.RewardVideo.Show("UpgradeShip", "gold", delegate(bool x)
								{
									// Counts watched reward videos in PlayerPrefs; the no-money
									// screen closes once the video finishes.
									PlayerPrefs.SetInt("countUnlocksItemFromLastFight", PlayerPrefs.GetInt("countUnlocksItemFromLastFight", 0) + 1);
									this.upgradeShipRender.NoMoneyScreen.Close();
								}, delegate(string x, CommanderData.ResourcePackage reward)
								{
									if (x == "gold")
									{
										// Only the displayed gold changes here: the profile's
										// MoneyPoint plus the reward, so 300 gold and a reward of
										// 100 show 400.
										this.topMenuResource?.SetGold(Game.User.Info.Value.MoneyPoint + reward.gold, true);
									}
								});
							}
						});
					}
				}
			};
			// Applies an owned part to the ship currently shown. If no fleet unit matches that
			// ship kind, nothing happens.
			upgradeShipRender.partDockRender.onUsePart += delegate(string s)
			{
				CommanderData.PartShipData part = this.ListShipParts.FirstOrDefault((CommanderData.PartShipData x) => x.ID == s);
				CommanderData.GroupUnitInfo.Unit unit = units.FirstOrDefault((CommanderData.GroupUnitInfo.Unit x) => x.id.ToLower() == this.upgradeShipRender.GetCurrentKindShip.ToLower());
				if (unit == null)
				{
					return;
				}
				int newRank = 0;
				// SetupPart reports whether the part was applied and passes the new rank through
				// its callback; a false result returns before any server call.
				bool states = CommanderData.PartShipUtils.Instance.SetupPart(part, unit, delegate(int i)
				{
					newRank = i;
				});
				if (states)
				{
					upgradeShipRender.UpdateParts(this.ListShipParts);
					upgradeShipRender.UpgradeSlots(unit);
					// The use animation starts at the part's rect, and the down-menu marker for
					// new parts is cleared.
					upgradeShipRender.partDockRender.RenderUsePart(s, upgradeShipRender.GetUsePartRect(s));
					this.renderDownMenu.MarkerOpenUpShip(false);
				}
				else
				{
					return;
				}
				// The part is already applied locally. UnsetupPart undoes it, and the slots are
				// redrawn, when the server fails or replies false.
				Game.Server.UsePartShip(UserInfo.ID, upgradeShipRender.GetCurrentKindShip.ToLower(), s).OnError(delegate(string x)
				{
					CommanderData.PartShipUtils.Instance.UnsetupPart(part, unit);
					upgradeShipRender.UpdateParts(this.ListShipParts);
					upgradeShipRender.UpgradeSlots(unit);
				}).OnOk(delegate(bool x)
				{
					if (!x)
					{
						CommanderData.PartShipUtils.Instance.UnsetupPart(part, unit);
						upgradeShipRender.UpdateParts(this.ListShipParts);
						upgradeShipRender.UpgradeSlots(unit);
					}
					else
					{
						Helpers.Logger.Log.ShowScreen("shipsup_usedpart_attack");
					}
				}).Run();
			};
			if (Game.User.Info.Value.Experience > 0)
			{
				// For players with any experience, the marker is on while the summed count of all
				// parts is nonzero; counts of 0 and 2 give 2, so the marker shows.
				this.renderDownMenu.MarkerOpenUpShip(Game.User.Info.Value.PartsShip.Sum((PartShipData partShipData) => partShipData.Count) != 0);
			}
			// On the first win, the tip appears only while the "shun" ship's attack side is still
			// at rank 0.
			if (Game.User.Info.Value.Stats.FightsWin == 1 && Game.User.Info.Value.Fleet.units.Units.Exists((CommanderData.GroupUnitInfo.Unit x) => x.id == "shun" && x.attackSide.currentRank == 0))
			{
				Battleships.StoreTips.Show("Tip.EnterUpgradeShip");
			}
			AchievmentBatleships.Update("FirstUpgradeShip", this.Game.User);
			if ( Game.User.Info.Value.Stats.FightsWin > 5)
			{
                 	// Passes the delegate value onTopUpGold holds right now, which includes the
                 	// shop-opening handler added in LoadLeaderboadData. Handlers added to the
                 	// event later are not included.
                 	upgradeShipRender.ShowButtonShop(this.topMenuResource.onTopUpGold);
			}

			yield break;
		}
		/// <summary>
		/// Loads the shop products and applies store-local prices, then sets the shop callbacks.
		/// These use assignment, so they replace any callbacks set before.
		/// </summary>
		public System.Collections.IEnumerator LoadShop()
		{
			string idUser = this.Game.User.Info.Value.ID;
			yield return this.Game.Server.LoadShopProducts(idUser).OnOk(delegate (System.Collections.Generic.List<CommanderData.Product> r)
			{
				Game.Shop.LoadProducts(r);
				Game.Shop.SetLocalPrices(Game.Purchasing.Prices);
			}).Run().WaitFinished();
			// After a purchase, the profile is reloaded so that bought parts appear in the
			// upgrader.
			Game.Shop.onBuyProduct = () => {
				Game.Server.LoadPlayerProfile2(Game.User.Info.Value.ID).OnOk(x => 
				{
					Game.User.Info.SetValueAndForceNotify(x);
					var newPartsShips = this.UserInfo.PartsShip;
					this.upgradeShipRender.UpdateParts(newPartsShips);
				}
				).OnError(x => {
					Debug.Log("Error load profile");
				}, true, 1f).Run();
			};
			// For gold, the displayed amount is the profile's MoneyPoint plus the purchased
			// amount, e.g. 250 + 100 shows 350. The top menu is moved to the front first.
			Game.Shop.onUpdateResource = (typeRes, amount) => 
			{
				if (typeRes =="gold")
				{
					this.topMenuResource?.UpdateSibling();
					this.topMenuResource?.SetGold(Game.User.Info.Value.MoneyPoint + amount, true);
				}
			};
			yield break;
		}
		
		/// <summary>
		/// If the lobby or its fight button was not built, only the loading forms are closed.
		/// Otherwise a closed curtain is placed at the fight button's position, the forms close
		/// after 0.1 s, and the progress panel opens one second later under the lobby's own root.
		/// </summary>
		private System.Collections.IEnumerator CompletionLoading()
		{
			if ((lobbyRender == null || lobbyRender.StartFight == null)) {
				yield return new WaitForSeconds(0.1f);
				this.Game.LoadForm2.Close();
				this.Game.LoadForm.Hide();
				yield break;
			}
			this.curtain = new Battleships.Modes.CurtainBattleRender(this.Game.Store.screens.FirstOrDefault((Store.ScreenData x) => x.name == "Curtain").prefab, lobbyRender.StartFight.gameObject.GetComponent<RectTransform>().position);
			this.curtain.Close(true);
			yield return new WaitForSeconds(0.1f);
			this.Game.LoadForm2.Close();
			this.Game.LoadForm.Hide();
			yield return new WaitForSeconds(1);
			new TaskManager.Task(this.ShowProgressUnlockItem("RootProgreesItemPanel"), true);
			Helpers.Logger.Log.ShowScreen("lobby_opened");
			yield break;
		}
		public override void OnLeave()
		{
			// Stops the task RestartLoadlooby is waiting on, then fades both ambient tracks out
			// over half a second.
			loading?.Stop();
			base.OnLeave();
			AudioController.Stop("ambientTavern", 0.5f);
			AudioController.Stop("ambientPirates", 0.5f);
		}
		/// <summary>
		/// Each round assumes the server is reachable and lets the callback handed to Echo show the
		/// NoInternet message and set the flag again. The loop repeats every 2 seconds; once a
		/// round ends without the callback running, the messages are hidden and loading restarts
		/// from the beginning.
		/// </summary>
		private System.Collections.IEnumerator WaiteInternetConnect()
		{
			bool noInternet = true;
			while (noInternet)
			{
				noInternet = false;
				yield return this.Game.Server.Echo(Helpers.Logger.Log.Info, (x) => { Game.LoadForm?.ShowMessage(UISystem.Localization.instance.Get("NoInternet")); Game.LoadForm2.ShowMessage(UISystem.Localization.instance.Get("NoInternet")); noInternet = true; }).WaitFinished();
				yield return new WaitForSeconds(2);
			}
			Game.LoadForm?.HideMessage();
			Game.LoadForm2.HideMessage();
			new TaskManager.Task(this.RestartLoadlooby(), true);
			yield break;
		}
		/// <summary>
		/// Loads the profile, the player's board position, a window of scores around it, the
		/// server-chosen opponent and the friends list, then builds the lobby, down menu and top
		/// menu and wires their buttons. A failure in the position, scores or opponent step returns
		/// before lobbyRender exists, which is the signal RestartLoadlooby checks.
		/// </summary>
		private System.Collections.IEnumerator LoadLeaderboadData()
		{
			bool stopLoadLeaderboad = false;
			// The player's place on the board, counted from 1 (one past the count when he is not on
			// it); this caps which row can be picked as the next opponent.
			int currentPosition = 1;
			System.Collections.Generic.List<CommanderData.FlagStats> lists = null;
			string defultUserForAttack = this.Game.User.Info.Value.ID;
			// The profile is reloaded first, as StateLeaderboads does, so the board and the unlocks
			// below see the result of the fight just finished.
			yield return this.Game.Server.LoadPlayerProfile2(this.Game.User.Info.Value.ID).OnOk(x => this.Game.User.Info.SetValueAndForceNotify(x)).Run().WaitFinished();
			yield return this.Game.Server.LoadPositionOrMax("betaflags", this.Game.User.Info.Value.ID, this.Game.User.Info.Value.Experience).OnOk(x => currentPosition = (x + 1)).OnError(delegate (string x)
			{
				stopLoadLeaderboad = true;
			}).Run().WaitFinished();
			if (stopLoadLeaderboad)
			{
				yield break;
			}
			// The window runs from 6 places above the player to 10 below; a position of 12
			// requests 6 to 22.
			yield return this.Game.Server.LoadScores("betaflags", currentPosition - 6, currentPosition + 10).OnOk(x => lists = x).OnError(delegate (string x)
			{
				stopLoadLeaderboad = true;
			}).Run().WaitFinished();
			if (stopLoadLeaderboad) {
				yield break;
			}
			yield return this.Game.Server.FindEnemey(this.Game.User.Info.Value.ID, "betaflags").OnOk(x => defultUserForAttack = x).OnError(x => 
			{
				stopLoadLeaderboad = true;
				Debug.LogError("ErrorInFindEnemey=" + x);
			}).Run().WaitFinished();
			if (stopLoadLeaderboad) {
				yield break;
			}
			// The board, the down menu and the top menu are built as StateLeaderboads builds them.
			Battleships.Modes.LeaderboardRender.Row render2;
			// Builds the rows starting at the window's first position and returns the player's own
			// row in render2.
			System.Collections.Generic.List<Battleships.Modes.LeaderboardRender.Row> renders = StateLeaderboads.Rows(this.Game, lists, currentPosition - 6, out render2);
			this.lobbyRender = new Battleships.Modes.LobbyRender(this.Game.Store.screens.FirstOrDefault((Store.ScreenData x) => x.name == "Lobby").prefab);
			this.mainScroller.SetPositionScreen(0, this.lobbyRender.Root);
			// The board is given the position stored from the previous visit, and the player's
			// current position is then saved for the next visit.
			this.lobbyRender.Leaderboard.SetRows(renders, render2, PlayerPrefs.HasKey("LastPosLeaderboad") ? PlayerPrefs.GetInt("LastPosLeaderboad") : 0, 5);
			PlayerPrefs.SetInt("LastPosLeaderboad", render2.position);
			this.renderDownMenu = new Battleships.Modes.DownmenuRender(this.Game.Store.screens.FirstOrDefault((Store.ScreenData x) => x.name == "Downmenu").prefab);
			this.topMenuResource = new Battleships.Modes.TopMenuRender(this.Game.Store.screens.FirstOrDefault((Store.ScreenData x) => x.name == "ResourceInfo").prefab);
			// The player's row is matched by score, not by id, so the first row whose score equals
			// the player's experience is the one taken.
			Battleships.Modes.LeaderboardRender.Row myRow = this.lobbyRender.Leaderboard.Board.Find((Battleships.Modes.LeaderboardRender.Row x) => x.score == this.Game.User.Info.Value.Experience);
			int pMyPlayer = -1;
			if (myRow != null) pMyPlayer = myRow.position; else pMyPlayer = 0;
			// If that row is below position 4, the fallback is 6 places further down; otherwise it
			// is 11. Position 12 gives 18; position 3, or no matching row (which counts as 0),
			// gives 11.
			int pFood5Players = pMyPlayer - 4 > 0 ? pMyPlayer + 6 : 11;
			// The row of the enemy the server found; only when he is not on the board, a row never
			// below the player's own, e.g. target 16 with the player at 12 gives 12.
			int pNextPlayer = this.lobbyRender.Leaderboard.Board.Find(x => x.idUser == defultUserForAttack)?.position ?? ((pFood5Players > currentPosition) ? currentPosition : pFood5Players);
			System.Collections.Generic.List<CommanderData.FriendData> friendsData = null;
			System.Collections.Generic.List<Battleships.Modes.LeaderboardRender.Row> places;
			// The friends list is stored both locally and on the user object.
			yield return this.Game.Server.LoadFriends(this.Game.User.Info.Value.ID).OnOk(x => friendsData = this.Game.User.friends = x).Run().WaitFinished();
			// The friend achievements read the friends handed to the user here.
			AchievmentBatleships.Update("Friend1", this.Game.User);
			AchievmentBatleships.Update("Friend5", this.Game.User);
			AchievmentBatleships.Update("Friend10", this.Game.User);
			this.lobbyRender.Leaderboard.Show();
			// IsProcessingCreate blocks a second link while one is still being created. The
			// success and the failure callbacks share the post the same way, using whatever string
			// they receive as its url.
			this.lobbyRender.Friends.InviteFriend.onClick.AddListener(() => 
			{
				if (!this.Game.DynamicLink.IsProcessingCreate)
				{
					Platforms.Post.PostData post = this.Game.Store.post.FirstOrDefault((Platforms.Post.PostData x) => x.namePost == "ShareInviteFriend");
					// The post comes from the store's shared list, so its data and url are
					// overwritten on every invite.
					post.data = new System.Collections.Generic.Dictionary<string, string>();
					post.data.Add("friendinvite", this.Game.User.Info.Value.ID);
					this.lobbyRender.Friends.ShowProcessingInvite();
					this.Game.DynamicLink.CreateDynamicLink(Localization.instance.Get(post.title), Localization.instance.Get(post.desc), post.urlImage, post.data, x => {
						post.url = x;
						this.Game.Share.SentPost(
							Localization.instance.Get("SharePostFriend.CallAction"),
							Localization.instance.Get(post.shortMessageFromUser), 
							Localization.instance.Get(post.messageFromUser)+"\n\n",
							post.url,
							post.urlImage,
							() => { 
								lobbyRender.Friends.HideProcessingInvite();
							}
						);
					}, x => {
						post.url = x;
						this.Game.Share.SentPost(
							Localization.instance.Get("SharePostFriend.CallAction"), 
							Localization.instance.Get(post.shortMessageFromUser), 
							Localization.instance.Get(post.messageFromUser)+"\n\n",
							post.url,
							post.urlImage,
							() => { 
								lobbyRender.Friends.HideProcessingInvite();
							}
						);
					});
				}
			});
			// The Facebook invite skips link creation and shares the post's stored url directly.
			this.lobbyRender.Friends.InviteFriendFB.onClick.AddListener(() => 
			{
				Platforms.Post.PostData post = this.Game.Store.post.FirstOrDefault((Platforms.Post.PostData x) => x.namePost == "ShareInviteFriendFB");
				this.lobbyRender.Friends.ShowProcessingInvite();
				this.Game.ShareFB.SentPost(
					Localization.instance.Get("SharePostFriend.CallAction"), 
					Localization.instance.Get(post.shortMessageFromUser), 
					Localization.instance.Get(post.messageFromUser) + "\n\n",
					post.url,
					post.urlImage,
					() =>
					{
						this.lobbyRender.Friends.HideProcessingInvite();
					}
				);
			});
			// Clicking attack on a board row opens the attack dialog for that row's user id and
			// name.
			this.lobbyRender.Leaderboard.AttackAtPlayer += (System.String x,System.String name) => {
				new TaskManager.Task(this.GoToAttack(x, name), true);
			};
			this.lobbyRender.Leaderboard.onCallChangeNickname += () => {
				if (this.changeNickname == null)
				{

					// The nickname dialog is created on first use and reused afterwards.
					this.changeNickname = new Battleships.Modes.ChangeNicknameRender(this.Game.Store.screens.FirstOrDefault((Store.ScreenData x) => x.name == "ChangeNickname").prefab);
				}
				// The new name is saved in PlayerPrefs, the profile and the board before the
				// server call, and the server call's result is not awaited.
				this.changeNickname.Open(this.Game.User.Info.Value.Name, delegate (string s)
				{
					PlayerPrefs.SetString("Name", s);
					this.Game.User.Info.Value.Name = s;
					this.lobbyRender.Leaderboard.ChangePlayerName(s);
					this.Game.Server.ChangeNickname(this.Game.User.Info.Value.ID, s).Run();
					this.changeNickname.Close();
				});
			};
			// The gold display is filled only when a row exists at the opponent's position.
			Battleships.Modes.LeaderboardRender.Row rowDefultUser = this.lobbyRender.Leaderboard.Board.Find((Battleships.Modes.LeaderboardRender.Row x) => x.position == pNextPlayer);
			if (rowDefultUser != null)
			{
				this.topMenuResource.SetGold(this.Game.User.Info.Value.MoneyPoint);
			}
			System.Collections.Generic.List<Battleships.Modes.LeaderboardRender.Row> sortFriends;
			// Gathers every row at the opponent's position. The rows belonging to the
			// server-chosen opponent go into sortFriends; if there are none, all rows at that
			// position are moved there instead.
			places = this.lobbyRender.Leaderboard.Board.FindAll((Battleships.Modes.LeaderboardRender.Row x) => x.position == pNextPlayer);
			sortFriends = places.FindAll( x => x.idUser == defultUserForAttack );
			if (0 >= sortFriends.Count)
			{
				places.ForEach(x => sortFriends.Add(x));
				places.Clear();
			}
			else
			{
				// Friends found at that position move to index i + 1, just after the first entry.
				// Friends not found are inserted as new rows copied from rowDefultUser, so that
				// row must exist; at i + 1, or at the end when that is past it.
				int i = 0;
				while (i < friendsData.Count)
				{
					Battleships.Modes.LeaderboardRender.Row userWithFriend = sortFriends.Find( x => x.idUser == friendsData[i].id);
					if (userWithFriend != null)
					{
						sortFriends.Remove(userWithFriend);
						int posForPaste = 0;
						// When i + 1 is past the end of the list, the row goes to index 0.
						if (i < sortFriends.Count)
						{
							posForPaste = 1 + i;
						}
						sortFriends.Insert(posForPaste, userWithFriend);
					}
					else
					{
						Battleships.Modes.LeaderboardRender.Row newBot = new Battleships.Modes.LeaderboardRender.Row { namePlayer = friendsData[i].name, position = 0, score = rowDefultUser.score, idUser = rowDefultUser.idUser };
						sortFriends.Insert(System.Math.Min(1 + i, sortFriends.Count), newBot);
					}
					i++;
				}
			}
			Battleships.Modes.LeaderboardRender.Row myRowInFriend = sortFriends.Find( x => x.idUser == this.Game.User.Info.Value.ID);
					// Preselects the opponent's row on the board.
					this.lobbyRender.Leaderboard.SelectRow(this.lobbyRender.Leaderboard.Board.Find( x => x.position == pNextPlayer));
			this.lobbyRender.Leaderboard.SetLinkFriend(friendsData);
			// The saved volume defaults to 1; the sound toggle switches between 1 and 0 and saves
			// the choice.
			AudioController.Instance.Volume = PlayerPrefs.GetFloat("Valume", 1f);
			this.topMenuResource.onSound += delegate (bool state)
			{
				if (state) AudioController.Instance.Volume = 1f; else AudioController.Instance.Volume = 0f;
				PlayerPrefs.SetFloat("Valume", AudioController.Instance.Volume);
			};
			// Assumes a row exists at pNextPlayer; Find returns null otherwise and reading
			// .namePlayer throws.
			this.lobbyRender.StartFight.GetComponentInChildren<UnityEngine.UI.Text>().text = lobbyRender.Leaderboard.Board.ToList().Find(x=>x.position == pNextPlayer).namePlayer;
			this.lobbyRender.StartFight.onClick.AddListener(delegate
			{
				// The opponent's name is looked up when the button is clicked, while the id is
				// always the server-chosen opponent.
				new TaskManager.Task(this.GoToAttack(defultUserForAttack, lobbyRender.Leaderboard.Board.ToList().Find(x => x.position == pNextPlayer).namePlayer), true);
			});
			// Opening the shop also brings the top menu back to the front.
			this.topMenuResource.onTopUpGold += delegate
			{
				this.Game.Shop.Open();
				topMenuResource.UpdateSibling();
			};
			this.topMenuResource.SetFlags(this.Game.User.Info.Value.Experience, false);
			this.renderDownMenu.OpenBaza.onValueChanged.AddListener(delegate (bool x)
			{
				// Turning the base toggle on hides its tip and logs the action; GoToBazaScreen
				// does nothing more.
				if (x) new TaskManager.Task(this.GoToBazaScreen(), true);
				if (x) Battleships.StoreTips.Hide("Tip.EnterBaza");
			});
			this.topMenuResource.onGetTestCoin += delegate
			{
				// The profile is reloaded and the gold redrawn only when the server replies true.
				this.Game.Server.TestCoin(this.Game.User.Info.Value.ID).OnOk(delegate (bool r)
				{
					if (r)
					{
						this.Game.Server.LoadPlayerProfile2(this.Game.User.Info.Value.ID).OnOk(delegate (CommanderInfo x)
						{
							this.Game.User.Info.SetValueAndForceNotify(x);
							topMenuResource.SetGold(((MainPlayerData.User.PersonalInfo)this.Game.User.Info.Value).MoneyPoint, false);
						}).Run();
					}
				}).Run();
			};
			// Asks the startup behaviour to sign in to Google Games. If the active platform
			// already reports that name, the lobby is torn down and login restarts.
			this.lobbyRender.GoogleGame.onClick.AddListener(delegate
			{
				this.Game.StartMonoBehaviour.SendMessage("AuthGoogleGameUser");
				if (this.Game.SocialPlatform.Name == "googlegame")
				{
					this.EnterToSocialPlatform();
				}
			});
			yield break;
		}
		private void EnterToSocialPlatform()
		{
			this.GoToChangeUser();
		}
		/// <summary>
		/// Shows, one at a time, each base upgrade whose required experience the player has passed,
		/// then asks the server for new ships until it returns an empty string. Each popup waits
		/// for the player to close it before the next one opens.
		/// </summary>
		private System.Collections.IEnumerator ShowUnlockItem()
		{
			System.Collections.Generic.List<Battleships.Baza.UpgradeInfoData> listUpgrades = new System.Collections.Generic.List<Battleships.Baza.UpgradeInfoData>();
			Game.Store.bazaUpgradeData.upgrades.ForEach(delegate (Battleships.Baza.UpgradeInfoData x)
			{
				// The comparison is strict, so with 100 experience an upgrade needing 100 is not
				// shown yet.
				if (x.requiredExp < this.Game.User.Info.Value.Experience)
				{
					// The flag is set before the popup opens, so each upgrade is shown at most
					// once per device, even if the game quits while its popup is still open.
					int num = PlayerPrefs.GetInt("Showed" + x.id, 0);
					if (num == 0)
					{
						PlayerPrefs.SetInt("Showed" + x.id, 1);
						listUpgrades.Add(x);
					}
				}
			});
			while (listUpgrades.Count > 0)
			{
				Battleships.Baza.UpgradeInfoData item = listUpgrades.First();
				bool nextItem = false;
				// Ids containing "building" use the building popup; all other upgrades use the
				// cannon popup.
				if (item.id.ToLower().Contains("building"))
				{
					Battleships.Modes.NewShipRender newBuilding = new Battleships.Modes.NewShipRender(this.Game.Store.screens.FirstOrDefault((Store.ScreenData screen) => screen.name == "NewBuilding").prefab);
					newBuilding.Show();
					newBuilding.Open(item.id);
					newBuilding.SetSiblingIndex(20);
					AudioController.Play("unlock_newitem");
					newBuilding.Ok.AddListener(delegate
					{
						newBuilding.Ok.RemoveAllListeners();
						newBuilding.Close(delegate
						{
							nextItem = true;
							newBuilding.Destroy();
						});
					});
				}
				else
				{
					Helpers.Logger.Log.Info("Show Screen UnclockItem " + item.id);
					Battleships.Modes.NewShipRender newCannon = new Battleships.Modes.NewShipRender(this.Game.Store.screens.FirstOrDefault((Store.ScreenData screen) => screen.name == "NewCannon").prefab);
					newCannon.Show();
					newCannon.Open(item.id);
					newCannon.SetSiblingIndex(20);
					AudioController.Play("unlock_newitem");
					newCannon.Ok.AddListener(delegate
					{
						newCannon.Ok.RemoveAllListeners();
						// The cannon popup releases the wait as soon as OK is pressed; the
						// building popup waits for its close animation to finish.
						nextItem = true;
						newCannon.Close(delegate
						{
							nextItem = true;
							newCannon.Destroy();
						});
					});
				}
				listUpgrades.RemoveAt(0);
				while (!nextItem)
				{
					yield return null;
				}
			}
			// The seed "none" forces the first request. Each reply has its surrounding quotes
			// trimmed, and an empty reply, or a callback that never runs, ends the loop.
			string newShipKindID = "none";
			while (newShipKindID != "")
			{
				newShipKindID = "";
				yield return this.Game.Server.AddShip(this.Game.User.Info.Value.ID, delegate (string x){
					Helpers.Logger.Log.Info("Add ship = " + x);
					newShipKindID = x.TrimStart(new char[]
					{
						'"'
					}).TrimEnd(new char[]
					{
						'"'
					});
				}).WaitFinished();
				if (newShipKindID != "")
				{
					Helpers.Logger.Log.AddEvent("Lobby", "NewShip", null);
					Battleships.Modes.NewShipRender newShipRender = new Battleships.Modes.NewShipRender(this.Game.Store.screens.FirstOrDefault((Store.ScreenData x) => x.name == "NewShip").prefab);
					newShipRender.Show();
					newShipRender.Open(newShipKindID);
					newShipRender.SetSiblingIndex(20);
					newShipRender.Ok.AddListener(delegate
					{
						newShipRender.Ok.RemoveAllListeners();
						newShipRender.Close(delegate
						{
							newShipRender.Destroy();
							// Clearing the local variable inside the close callback is what ends
							// the wait loop below.
							newShipRender = null;
						});
					});
					AudioController.Play("newship");
					while (newShipRender != null)
					{
						yield return null;
					}
				}
			}
			yield break;
		}

		/// <summary>
		/// Opens the panel that shows progress toward the next unlock. prevItem is the highest
		/// base-upgrade or ship threshold at or below current experience, and nextItem is the
		/// lowest one above it. With thresholds 50, 120 and 300 and 130 experience, prev is 120 and
		/// next is 300.
		/// </summary>
		private System.Collections.IEnumerator ShowProgressUnlockItem(string nameRoot, bool tempVisible = false)
		{
			int fightExp = 0;
			// The fight's experience comes from PlayerPrefs when that key is stored. Otherwise it
			// is the sum of the stage values of the base structures, where ids missing from
			// stagesStructure count as 0.
			if (PlayerPrefs.HasKey("RewardExpForFight"))
			{
				fightExp = PlayerPrefs.GetInt("RewardExpForFight", fightExp);
			}
			else fightExp = Game.User.Info.Value.Baza.Structures.Sum(x=> 
			{
				if(CommanderData.BazaUtils.stagesStructure.ContainsKey(x.id))
				{
					
                		return CommanderData.BazaUtils.stagesStructure[x.id];
				}
				return 0;
			});
			int previewExp = (this.Game.User.Info.Value.Experience) - fightExp;
			 int currentExp = this.Game.User.Info.Value.Experience;
			Battleships.User.ItemUnlock.ProgressUnlockItemRender.ItemData prevItem = new Battleships.User.ItemUnlock.ProgressUnlockItemRender.ItemData();
			Battleships.User.ItemUnlock.ProgressUnlockItemRender.ItemData nextItem = new Battleships.User.ItemUnlock.ProgressUnlockItemRender.ItemData();
			// A large starting value, so that any real threshold above current experience replaces
			// it.
			nextItem.unlockScore = 100000000;

			 this.Game.Store.bazaUpgradeData.upgrades.ForEach(x =>
			 {
				 if(x.requiredExp <= currentExp && prevItem.unlockScore < x.requiredExp)
				 {
					 prevItem.unlockScore  = x.requiredExp;
					 prevItem.idItem = x.id;
					 prevItem.nameItem = Localization.instance.Get(x.nameKey);
				 }
				 if(x.requiredExp > currentExp && nextItem.unlockScore > x.requiredExp)
				 {
					 nextItem.unlockScore  =x.requiredExp;
					 nextItem.idItem = x.id;
					 nextItem.nameItem = Localization.instance.Get(x.nameKey);
				 }
			 });
				 this.Game.User.allships.ForEach(x =>
			 {
				 if(x.expUnblock <= currentExp && prevItem.unlockScore < x.expUnblock)
				 {
					 prevItem.unlockScore  = x.expUnblock;
					 prevItem.idItem = x.id.ToLower() ;
					 // The localisation key capitalises the id's first letter: "shun" gives
					 // "UpgradeShip.Shun".
					 prevItem.nameItem = Localization.instance.Get("UpgradeShip." + x.id.Remove(1).ToUpper() + x.id.Substring(1,x.id.Length - 1));
				 }
				 if(x.expUnblock > currentExp && nextItem.unlockScore > x.expUnblock)
				 {
					 nextItem.unlockScore  =x.expUnblock;
					 nextItem.idItem = x.id.ToLower() ;
					 nextItem.nameItem = Localization.instance.Get("UpgradeShip." + x.id.Remove(1).ToUpper() + x.id.Substring(1,x.id.Length - 1));
				 }
			 });
			 if(tempVisible)
			 {
			 	if(nextItem.unlockScore> currentExp)
				{
					yield break;
				}
			 }
			// Destroys any earlier panel, so only one panel exists at a time.
			if (renderProgressUnlockItem != null)
			{
				renderProgressUnlockItem.Destroy();
				renderProgressUnlockItem = null;
			}
			renderProgressUnlockItem = new Battleships.User.ItemUnlock.ProgressUnlockItemRender(this.Game.Store.screens.FirstOrDefault((Store.ScreenData x) => x.name == "ProgressUnlockItem").prefab , nameRoot);

			// Without a won fight, the panel shows the current experience as both start and end,
			// with no close callback.
			if (this.Game.User.lastFight == null || this.Game.User.lastFight.idWinner != this.Game.User.Info.Value.ID)
			{
				
				renderProgressUnlockItem.Open( prevItem, nextItem, fightExp,this.Game.User.Info.Value.Experience, this.Game.User.Info.Value.Experience, null);
				yield break;
			}
			// After a win, progress goes from the pre-fight experience to the current one. The
			// temporary panel closes and destroys itself when this finishes.
			renderProgressUnlockItem.Open( prevItem, nextItem, this.Game.User.lastFight.expFight, previewExp, currentExp, delegate
			{
				if (tempVisible)
				{
						renderProgressUnlockItem?.Close(delegate
						{
							renderProgressUnlockItem?.Destroy();
							renderProgressUnlockItem = null;
						});
					
				}
			});
			yield return null;
		}
		/// <summary>
		/// Only logs the action and returns after one frame.
		/// </summary>
		private System.Collections.IEnumerator GoToBazaScreen()
		{
			Helpers.Logger.Log.AddAction("Leaderboads", "PressOpen", "Baza");
			yield return null;
			yield break;
		}
		/// <summary>
		/// Tears down every lobby screen and switches to the loading state. The top menu is only
		/// hidden, not destroyed.
		/// </summary>
		private void GoToChangeUser()
		{
			this.topMenuResource?.Hide();
			this.lobbyRender?.Destroy();
			this.renderDownMenu?.Destroy();
			this.curtain?.Destroy();
			this.upgradeShipRender?.Destroy();
			this.stateBazaUpgrade?.OnLeave();
			this.mainScroller?.Destroy();
			this.review?.Destroy();
			this.renderProgressUnlockItem?.Destroy();
			this.topMenuResource.HoowerGold.Deactivate();
			this.topMenuResource.HoowerFlag.Deactivate();
			this.Game.StateControllerGame.SetState<StateLoadGame>();
		}
		/// <summary>
		/// Opens the attack dialog once. A cancel resets the guard and destroys the dialog after
		/// 0.8 s, giving its close animation time to play. Confirming plays the curtain, tears down
		/// the lobby, switches to StateBattle and, after 1.2 s, starts the attack there. The hidden
		/// top menu is handed over to the battle state.
		/// </summary>
		private System.Collections.IEnumerator GoToAttack(string idUserEnemy , string nameEnemy)
		{
			if (!this.onceCallButton)
			{
				this.onceCallButton = true;
				Battleships.Modes.AttackRender renderAttack = new Battleships.Modes.AttackRender(Game.Store.screens.FirstOrDefault((Store.ScreenData x) => x.name == "Attack").prefab);
				renderAttack.Show();
				bool attack = false;
				bool cancel = false;
				renderAttack.Open(delegate
				{
					renderAttack.Close();
					this.onceCallButton = false;
					cancel = true;
				},
				delegate
				{
					attack = true;
				},
				this.Game.User.Info.Value.Name , nameEnemy
				);
				SoundPlayer.PlaySound("fight");
				while (!attack)
				{
					yield return null;
					if ( cancel)
					{
						yield return new WaitForSeconds(0.8f);
						renderAttack?.Destroy();
						yield break;
					}
				}
				renderAttack.Close();
				this.curtain = new Battleships.Modes.CurtainBattleRender(this.Game.Store.screens.FirstOrDefault((Store.ScreenData x) => x.name == "Curtain").prefab, lobbyRender.StartFight.gameObject.GetComponent<RectTransform>().position);
				this.curtain.Open();
				AudioController.StopAll(0.4f);
				yield return new WaitForSeconds(0.2f);
				// Clearing the board's attack event keeps clicks on board rows from starting
				// another attack while the battle loads.
				this.lobbyRender.Leaderboard.AttackAtPlayer = null;
				this.onceCallButton = true;
				Helpers.Logger.Log.AddAction("Leaderboads", "PressAttack", "AtUser");
				Helpers.Logger.Log.Info("UserID = " + idUserEnemy);
				this.Game.LoadForm2.Open();
				new Battleships.LoadTipRender(this.Game.LoadForm2.Binding.gameObject.GetComponent<Battleships.StoreImagesTip>(), this.Game.Store.loadingTips, this.Game.LoadForm2.Binding.gameObject.GetComponentInChildren<Battleships.TipSimpleSettings>(true)).Show(UserInfo.Experience);
				yield return new WaitForSeconds(0.1f);
				// The press is logged for analytics only while the player has fewer than 20 wins.
				if (this.Game.User.Info.Value.Stats.FightsWin < 20)
				{
					Helpers.Logger.Log.AddAction("Leaderboads", "PressToBattle", this.Game.User.Info.Value.Stats.FightsWin.ToString());
				}
				renderAttack?.Destroy();
				topMenuResource?.Hide();
				topMenuResource.HoowerGold.Deactivate();
				topMenuResource.HoowerFlag.Deactivate();
				this.lobbyRender?.Destroy();
				this.renderDownMenu?.Destroy();
				this.curtain?.Destroy();
				this.upgradeShipRender.Destroy();
				this.stateBazaUpgrade.OnLeave();
				this.mainScroller.Destroy();
				this.review?.Destroy();
				this.renderProgressUnlockItem?.Destroy();
				changeNickname?.Destroy();
				this.lobbyRender = null;
				this.renderDownMenu = null;
				this.curtain = null;
				this.upgradeShipRender = null;
				this.mainScroller = null;
				this.review = null;
				this.renderProgressUnlockItem = null;
				changeNickname = null;
				yield return null;
				// Runs one frame after the lobby renders were destroyed and their fields cleared.
				System.GC.Collect();
				this.Game.StateControllerGame.SetState<StateBattle>();
				// The battle state is read only after this delay, and the attack is started on it.
				yield return new WaitForSeconds(1.2f);
				StateBattle state = this.Game.StateControllerGame.State as StateBattle;
				state.topMenuRender = topMenuResource;
				state?.Attack(idUserEnemy, () => { });
			}
		}
		public override void Update()
		{
			base.Update();
		}
	}
}
