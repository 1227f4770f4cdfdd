// Stand-in for the game's HTTP server, controller Player: profiles, ship parts, fights, base upgrades, rewards, friends, shop.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using CommanderData;

namespace GameServer
{
	public static class PlayerController
	{
		public static readonly Dictionary<string, CommanderInfo> Profiles = new Dictionary<string, CommanderInfo>();
		private static readonly Dictionary<string, string> socialLinks = new Dictionary<string, string>();
		private static readonly Dictionary<int, FightInfo> fights = new Dictionary<int, FightInfo>();
		private static readonly HashSet<int> finishedFights = new HashSet<int>();
		private static readonly Dictionary<string, HashSet<string>> friends = new Dictionary<string, HashSet<string>>();
		// "userID/productID" of free deals saved and not yet opened by DalyDealsBox.
		private static readonly HashSet<string> dealBoxes = new HashSet<string>();
		/// <summary>
		/// Payments are not rebuilt: a paid product is answered unpaid unless a test's own call sets
		/// this to approve the store receipt.
		/// </summary>
		public static Func<string, bool> testPaid;
		private const float UpgradeSeconds = 60;

		private static readonly List<Product> products = new List<Product>
		{
			new Product { ID = "gold_small", Viewprice = 0.99f, Amount = 1000, Currency = "usd", IDview = "gold1", Place = "1" },
			new Product { ID = "gold_big", Viewprice = 4.99f, Amount = 6000, Currency = "usd", IDview = "gold2", Place = "2" },
			new Product { ID = "deal_free", Currency = "free", IDview = "box_free", Place = "deal1" },
			new Product { ID = "deal_ads", Currency = "adsvideo", IDview = "box_ads", Place = "deal2" }
		};

		public static void Add(Dictionary<string, Func<NameValueCollection, object>> a)
		{
			a["Player/Echo"] = f => "ok";
			a["Player/SocialLink"] = SocialLink;
			a["Player/PlayerProfile"] = PlayerProfile;
			a["Player/InstallPartShip"] = InstallPartShip;
			a["Player/UsePartShip"] = f =>
			{
				var p = Find(f["userID"]);
				GroupUnitInfo.Unit unit = Unit(p, f["tagShip"]);
				return unit != null && PartShipUtils.Instance.SetupPart(p.PartsShip.Find(x => x.ID == f["tagPart"]), unit);
			};
			a["Player/GetFight"] = GetFight;
			a["Player/SetFight"] = SetFight;
			a["Player/AddShip"] = f =>
			{
				var p = Find(f["userID"]);
				GroupUnitInfo.Unit unit = Ships().FirstOrDefault(u => u.expUnblock <= p.Experience && Unit(p, u.id) == null);
				if (unit == null)
				{
					return "";
				}
				p.Fleet.units.Units.Add(unit);
				return unit.id;
			};
			a["Player/BuyUpgradeForBaza"] = BuyUpgradeForBaza;
			a["Player/StatusUpgrades"] = f =>
			{
				var p = Find(f["userID"]);
				var done = p.Baza.Structures.FindAll(s => s.upgrade != null && s.upgrade.timeStart.AddSeconds(s.upgrade.totalDurationSeconds) <= DateTime.UtcNow);
				done.ForEach(s => FinishUpgrade(p, s));
				return done.Count > 0 ? "ok" : "none";
			};
			a["Player/BoostUpgrade"] = f =>
			{
				var p = Find(f["userID"]);
				var s = p.Baza.Structures.Find(x => x.place == int.Parse(f["place"]) && x.upgrade != null);
				if (s == null)
				{
					return "none";
				}
				FinishUpgrade(p, s);
				p.Stats.BazaUpgradesUseBoost++;
				return "ok";
			};
			a["Player/GoodEnemy"] = f => LeaderboardController.Enemy(f["userID"], f["nameLeaderboard"]);
			a["Player/ChangeNickname"] = f =>
			{
				var p = Find(f["userID"]);
				if (string.IsNullOrEmpty(f["newnickname"]))
				{
					return false;
				}
				p.Name = f["newnickname"];
				LeaderboardController.Rename(p);
				return true;
			};
			a["Player/RewardForAds"] = f => Reward(Find(f["userID"]), "gold") != null;
			a["Player/RewardForAds2"] = f => Reward(Find(f["userID"]), f["tagPackage"]);
			a["Player/TestCoin"] = f =>
			{
				Find(f["userID"]).MoneyPoint += 1000;
				return true;
			};
			a["Player/ShipsInfo"] = f => Ships();
			a["Player/ChangeAttackShip"] = ChangeAttackShip;
			a["Player/ChangeAttackShip2"] = ChangeAttackShip;
			a["Player/AddFriend"] = AddFriend;
			a["Player/LoadFriends"] = f =>
			{
				Find(f["userID"]);
				return Friends(f["userID"]).Select(id => Profiles[id]).Select(x => new FriendData { id = x.ID, name = x.Name, exp = x.Experience }).ToList();
			};
			a["Player/LoadShopProducts"] = f =>
			{
				var p = Find(f["userID"]);
				return products.FindAll(x => x.Exprequire <= p.Experience && x.Payments <= p.Payments
					&& !(x.Currency == "free" && TakenToday(p, x.ID, f["offsetLocalHours"])));
			};
			a["Player/Products"] = f => products;
			a["Player/SavePurchasing"] = SavePurchasing;
			a["Player/DalyDealsBox"] = f =>
			{
				var p = Find(f["userID"]);
				if (!dealBoxes.Remove(p.ID + "/" + f["idProduct"]))
				{
					return new ResourcePackage { shipParts = new List<PartShipData>() };
				}
				return Reward(p, "box", false);
			};
		}

		/// <summary>
		/// A missing or empty id makes a new profile with a new id; an unknown id makes one under
		/// that id.
		/// </summary>
		public static CommanderInfo GetOrCreate(string userID)
		{
			if (string.IsNullOrEmpty(userID))
			{
				userID = Guid.NewGuid().ToString("N");
			}
			CommanderInfo p;
			if (!Profiles.TryGetValue(userID, out p))
			{
				// Instance fills PartShipUtils' static tables, costSetupPart among them.
				var utils = PartShipUtils.Instance;
				p = new CommanderInfo
				{
					ID = userID,
					Name = "Pirate",
					MoneyPoint = 1000,
					Stats = new CommanderInfo.Statistics(),
					Fleet = new FleetInfo { units = new GroupUnitInfo { Units = Ships().FindAll(u => u.expUnblock <= 0) } },
					AttackShips = new List<string>(),
					Baza = new BazaInfo { Structures = new List<BazaInfo.Structure>() },
					PartsShip = PartShipUtils.costSetupPart.Keys.Select(k => new PartShipData { ID = k }).ToList(),
					DalyDeals = new DalyDeals()
				};
				Profiles[userID] = p;
			}
			return p;
		}

		public static CommanderInfo Find(string userID)
		{
			CommanderInfo p;
			if (userID == null || !Profiles.TryGetValue(userID, out p))
			{
				throw new Fail(404, "No user " + userID);
			}
			return p;
		}

		/// <summary>
		/// Every ship kind, unlocked at the experience that FleetData.availableShip gives it.
		/// </summary>
		private static List<GroupUnitInfo.Unit> Ships()
		{
			return FleetData.availableShip.Select(s => new GroupUnitInfo.Unit
			{
				id = s.Key,
				expUnblock = s.Value,
				defence = new GroupUnitInfo.Slot(),
				speed = new GroupUnitInfo.Slot(),
				rotate = new GroupUnitInfo.Slot(),
				attackSide = new GroupUnitInfo.Slot(),
				capture = new GroupUnitInfo.Slot()
			}).ToList();
		}

		private static GroupUnitInfo.Unit Unit(CommanderInfo p, string ship)
		{
			return p.Fleet.units.Units.Find(u => string.Equals(u.id, ship, StringComparison.OrdinalIgnoreCase));
		}

		private static object SocialLink(NameValueCollection f)
		{
			if (string.IsNullOrEmpty(f["socialID"]))
			{
				return "";
			}
			string key = f["namePlatform"] + ":" + f["socialID"];
			string id;
			if (!socialLinks.TryGetValue(key, out id))
			{
				socialLinks[key] = id = GetOrCreate(f["userID"]).ID;
			}
			return id;
		}

		private static object PlayerProfile(NameValueCollection f)
		{
			var p = GetOrCreate(f["userID"]);
			if (!string.IsNullOrEmpty(f["name"]))
			{
				p.Name = f["name"];
			}
			if (!string.IsNullOrEmpty(f["urlAvatar"]))
			{
				p.AvatarURL = f["urlAvatar"];
			}
			p.LastVisit = DateTime.Now;
			return p;
		}

		/// <summary>
		/// Ranks up a slot whose parts are all in, for the part's gold (the game has taken it
		/// already and gives it back on false).
		/// </summary>
		private static object InstallPartShip(NameValueCollection f)
		{
			var p = Find(f["userID"]);
			GroupUnitInfo.Unit unit = Unit(p, f["tagShip"]);
			int cost = PartShipUtils.Instance.CostSetupPart(f["tagPart"]);
			if (unit == null || p.MoneyPoint < cost || PartShipUtils.Instance.UpRank(unit, f["tagPart"]) <= 0)
			{
				return false;
			}
			p.MoneyPoint -= cost;
			return true;
		}

		/// <summary>
		/// Player1 attacks player2; both are made if unknown. The rewards: 100 gold, experience as
		/// the stages of player1's structures (at least 1), and the parts of a type-1 RewardBox on a
		/// win, of a type-0 one on a loss.
		/// </summary>
		private static object GetFight(NameValueCollection f)
		{
			var p1 = GetOrCreate(f["player1"]);
			var p2 = GetOrCreate(f["player2"]);
			p1.AttackShips = FleetData.RandomShips(p1.Fleet.units.Units.ConvertAll(u => u.id));
			p2.AttackShips = FleetData.RandomShips(p2.Fleet.units.Units.ConvertAll(u => u.id));
			p1.Stats.FightsStart++;
			int rank = RewardBox.GetRank(p1.Stats.FightsWin);
			int stages = p1.Baza.Structures.Sum(s => BazaUtils.stagesStructure.ContainsKey(s.id) ? BazaUtils.stagesStructure[s.id] : 0);
			var fight = new FightInfo
			{
				ID = fights.Count + 1,
				TimeStart = DateTime.UtcNow,
				RewardPoint = 100,
				RewardExp = Math.Max(1, stages),
				RewardPartsWin = new RewardBox(1, rank).parts,
				RewardPartsFail = new RewardBox(0, rank).parts
			};
			fight.SetPlayer1(p1);
			fight.SetPlayer2(p2);
			fights[fight.ID] = fight;
			return fight;
		}

		/// <summary>
		/// Gives player1 the fight's rewards once ("ok" again for a repeat); a loss by capitulation
		/// gives no box. An unknown fight is answered "unknown fight", not an error, so the game's
		/// retry loops end.
		/// </summary>
		private static object SetFight(NameValueCollection f)
		{
			FightInfo fight;
			if (!fights.TryGetValue(int.Parse(f["idFight"]), out fight))
			{
				return "unknown fight";
			}
			if (finishedFights.Add(fight.ID))
			{
				var p = fight.Player1;
				p.Stats.FightsFinish++;
				if (f["idWinner"] == fight.Player1ID)
				{
					p.Stats.FightsWin++;
					p.MoneyPoint += fight.RewardPoint;
					p.Experience += fight.RewardExp;
					AddParts(p, fight.RewardPartsWin);
				}
				else
				{
					p.Stats.FightsFail++;
					if (!string.Equals(f["capitualtion"], "true", StringComparison.OrdinalIgnoreCase))
					{
						AddParts(p, fight.RewardPartsFail);
					}
				}
			}
			return "ok";
		}

		private static void AddParts(CommanderInfo p, List<PartShipData> parts)
		{
			foreach (var part in parts)
			{
				var mine = p.PartsShip.Find(x => x.ID == part.ID);
				if (mine == null)
				{
					p.PartsShip.Add(mine = new PartShipData { ID = part.ID });
				}
				mine.Count += part.Count;
			}
		}

		/// <summary>
		/// Starts building idUpgradeStructure at the place; it takes UpgradeSeconds, or a boost.
		/// </summary>
		private static object BuyUpgradeForBaza(NameValueCollection f)
		{
			var p = Find(f["userID"]);
			int place = int.Parse(f["place"]);
			string id = f["idUpgradeStructure"];
			var s = p.Baza.Structures.Find(x => x.place == place);
			if (s == null)
			{
				p.Baza.Structures.Add(s = new BazaInfo.Structure { id = id, place = place });
			}
			s.upgrade = new BazaInfo.Upgrade { id = id, timeStart = DateTime.UtcNow, totalDurationSeconds = UpgradeSeconds };
			p.Stats.BazaUpgradesStart++;
			return "ok";
		}

		private static void FinishUpgrade(CommanderInfo p, BazaInfo.Structure s)
		{
			s.id = s.upgrade.id;
			s.upgrade = null;
			p.Stats.BazaUpgradesFinish++;
		}

		/// <summary>
		/// "gold" gives 600 gold (the amount the game's no-money screen offers), "helpbonus" 800,
		/// anything else the parts of a type-1 RewardBox; ad says whether it pays for a watched ad.
		/// </summary>
		private static ResourcePackage Reward(CommanderInfo p, string package, bool ad = true)
		{
			var reward = new ResourcePackage { shipParts = new List<PartShipData>() };
			if (package == "gold" || package == "helpbonus")
			{
				reward.gold = package == "gold" ? 600 : 800;
			}
			else
			{
				reward.shipParts = new RewardBox(1, RewardBox.GetRank(p.Stats.FightsWin)).parts;
			}
			p.MoneyPoint += reward.gold;
			AddParts(p, reward.shipParts);
			p.Stats.ViewRewardAds += ad ? 1 : 0;
			return reward;
		}

		/// <summary>
		/// For 50 gold: picks new attack ships, or with shipID swaps that one for another of its
		/// type. Without the gold the answer is an empty list.
		/// </summary>
		private static object ChangeAttackShip(NameValueCollection f)
		{
			var p = Find(f["userID"]);
			if (p.MoneyPoint < 50)
			{
				return new List<string>();
			}
			p.MoneyPoint -= 50;
			List<string> fleet = p.Fleet.units.Units.ConvertAll(u => u.id);
			string ship = f["shipID"];
			int i = ship == null ? -1 : p.AttackShips.IndexOf(ship);
			if (i < 0)
			{
				p.AttackShips = FleetData.RandomShips(fleet);
			}
			else
			{
				p.AttackShips[i] = FleetData.RandomOneShip(fleet, FleetData.GetTypeNumber(ship), ship);
			}
			return p.AttackShips;
		}

		private static HashSet<string> Friends(string userID)
		{
			HashSet<string> set;
			if (!friends.TryGetValue(userID, out set))
			{
				friends[userID] = set = new HashSet<string>();
			}
			return set;
		}

		/// <summary>
		/// Friendship goes both ways; false for an unknown friend, oneself or an old friend.
		/// </summary>
		private static object AddFriend(NameValueCollection f)
		{
			var p = Find(f["userID"]);
			string friend = f["friendID"];
			if (friend == null || friend == p.ID || !Profiles.ContainsKey(friend) || !Friends(p.ID).Add(friend))
			{
				return false;
			}
			Friends(friend).Add(p.ID);
			return true;
		}

		/// <summary>
		/// Whether the deal was taken on the player's local day (offsetLocalHours from UTC).
		/// </summary>
		private static bool TakenToday(CommanderInfo p, string product, string offsetLocalHours)
		{
			int offset;
			int.TryParse(offsetLocalHours, out offset);
			DateTime today = DateTime.UtcNow.AddHours(offset).Date;
			return p.DalyDeals.deals.Exists(d => d.id == product && d.time.AddHours(offset).Date == today);
		}

		/// <summary>
		/// A free product once a local day, its box waiting for DalyDealsBox; a paid one, for its gold,
		/// only when testPaid approves its receipt. Anything else is answered unpaid (false).
		/// </summary>
		private static object SavePurchasing(NameValueCollection f)
		{
			var p = Find(f["userID"]);
			var product = products.Find(x => x.ID == f["idProduct"]);
			if (product != null && product.Currency == "usd")
			{
				if (testPaid == null || !testPaid(f["tokenRecept"]))
				{
					return false;
				}
				p.MoneyPoint += product.Amount;
				p.Payments++;
				return true;
			}
			if (product == null || product.Currency != "free" || TakenToday(p, product.ID, f["offsetLocalHours"]))
			{
				return false;
			}
			p.DalyDeals.deals.Add(new DalyDeals.ProductDeals { id = product.ID, time = DateTime.UtcNow });
			dealBoxes.Add(p.ID + "/" + product.ID);
			return true;
		}
	}
}
