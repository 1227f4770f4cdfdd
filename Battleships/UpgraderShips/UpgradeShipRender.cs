/*
 * Builds and runs the ship-upgrade screen: a horizontally paged strip of ship pages, a dock of
 * parts, a no-money overlay and an optional shop button. The constructor places the prefab on the
 * Canvas and makes one page per prefab entry whose kind matches a known ship. It then restores the
 * last viewed ship from PlayerPrefs and slides the strip to it. The left and right buttons tween
 * the strip one page width and update the current kind. For an active page they show the dock
 * filtered for that ship, with maxed slots held, and for an inactive page they hide the dock.
 * Destroy saves the current kind back to PlayerPrefs and tears down the created objects.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using CommanderData;
using DG.Tweening;
using Helpers.Logger;
using MainPlayerData;
using StatisticHoover;
using TaskManager;
using UISystem;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;
using UniRx;
using UnityEngine.SceneManagement;

namespace Battleships.UpgraderShips
{
	public class UpgradeShipRender
	{
		public PartDockRender partDockRender;

		public Action<string, string> onSetupPart;

		private UpgradeShipRenderSettings settings;

		private List<ShipPageRender> shipPages;

		/// <summary>
		/// One-based index of the page on screen; page n is shipPages[n - 1].
		/// </summary>
		private int currentPage;

		private Tweener tweenerListMove;

		private Task tutorial;

		private IDisposable disposShopButton;

		private GameObject shopButton;

		public NoMoneyScreen NoMoneyScreen { get; set; }

		public string GetCurrentKindShip
		{
			get;
			private set;
		}

		public RectTransform Root { get; private set; }

		/// <summary>
		/// Finds the current ship's page case-insensitively and asks it for the slot of partID.
		/// </summary>
		public PartSlotRender GetUsePartRect(string partID)
		{
			ShipPageRender shipPageRender = this.shipPages.FirstOrDefault((ShipPageRender x) => x.KindShip.ToLower() == this.GetCurrentKindShip.ToLower());
			return shipPageRender.GetPartSlot(partID);
		}

		public UpgradeShipRender(GameObject prefab, List<GroupUnitInfo.Unit> ships, List<GroupUnitInfo.Unit> allships)
		{
			settings = Form.Create(prefab, "Canvas").GetComponent<UpgradeShipRenderSettings>();
			Root = settings.GetComponent<RectTransform>();
			// Sibling index 1 puts the screen second among the canvas children, which sets its
			// draw order.
			settings.gameObject.GetComponent<Transform>().SetSiblingIndex(1);
			shipPages = new List<ShipPageRender>();
			// Sorting by GameObject name sets the left-to-right paging order.
			List<GameObject> list = (from x in settings.listShips
			orderby x.name
			select x).ToList();
			list.ForEach(delegate(GameObject x)
			{
				string idPage = x.GetComponent<ShipPageRenderSettings>().kindShip;
				GroupUnitInfo.Unit unit = allships.FirstOrDefault((GroupUnitInfo.Unit s) => s.id == idPage);
				// Prefab pages with no matching unit in allships get no ShipPageRender, so
				// shipPages can be shorter than listShips.
				if (unit != null)
				{
					// onSetupPart is read when a setup happens, so a handler assigned after
					// construction still receives it.
					shipPages.Add(new ShipPageRender(x, delegate(string shipId, string partTag)
					{
						if (onSetupPart != null)
						{
							onSetupPart(shipId, partTag);
						}
					}, unit.expUnblock));
				}
			});
			// Restores the ship saved by the last Destroy; without a saved key, the first page is
			// used.
			if (PlayerPrefs.HasKey("LastSelectShipForUpgrade"))
			{
				GetCurrentKindShip = PlayerPrefs.GetString("LastSelectShipForUpgrade");
			}
			else
			{
				GetCurrentKindShip = shipPages[0].KindShip;
			}
			Debug.Log(GetCurrentKindShip);
			// Converts to a one-based page: a match at index 2 gives page 3, and a saved kind with
			// no page gives -1 + 1 = 0.
			currentPage = shipPages.FindIndex((ShipPageRender x) => x.KindShip == GetCurrentKindShip) + 1;
			// Slides the strip (page - 1) widths left in 0.4 s with snapping; page 3 with width
			// 500 moves it 1000 units.
			tweenerListMove = settings.rootPages.DOLocalMoveX(settings.rootPages.localPosition.x - settings.widthPage * (float)(currentPage - 1), 0.4f, true);
			partDockRender = new PartDockRender(settings.rootPartDock);
			partDockRender.VisiblePart(GetCurrentKindShip);
			HoldPart(ships.FirstOrDefault((GroupUnitInfo.Unit x) => x.id == GetCurrentKindShip));
			settings.left.onClick.AddListener(delegate
			{
				// Clicks during a running slide are ignored, which keeps currentPage in step with
				// the strip's position.
				if (tweenerListMove == null || !tweenerListMove.IsPlaying())
				{
					AudioController.Play("paperFlip");
					if (currentPage > 1)
					{
						tweenerListMove = settings.rootPages.DOLocalMoveX(settings.rootPages.localPosition.x + settings.widthPage, 0.4f, true).OnComplete(delegate
						{
							Log.ShowScreen("shipsup_showship");
						});
						currentPage--;
						GetCurrentKindShip = shipPages[currentPage - 1].KindShip;
						if (shipPages[currentPage - 1].Active)
						{
							partDockRender.VisiblePart(GetCurrentKindShip);
							// When ships has no unit of this kind, FirstOrDefault gives null and
							// HoldPart returns without changes.
							HoldPart(ships.FirstOrDefault((GroupUnitInfo.Unit x) => x.id == GetCurrentKindShip));
						}
						else
						{
							partDockRender.UnvisiblePart();
						}
					}
					// Button visibility is rechecked after every click: left hides on the first
					// page, and right shows whenever a later page exists.
					if (currentPage == 1)
					{
						settings.left.gameObject.SetActive(false);
					}
					if (currentPage < shipPages.Count)
					{
						settings.right.gameObject.SetActive(true);
					}
				}
			});
			settings.right.onClick.AddListener(delegate
			{
				if (tweenerListMove == null || !tweenerListMove.IsPlaying())
				{
					AudioController.Play("paperFlip");
					if (currentPage < shipPages.Count)
					{
						tweenerListMove = settings.rootPages.DOLocalMoveX(settings.rootPages.localPosition.x - settings.widthPage, 0.4f, true).OnComplete(delegate
						{
							Log.ShowScreen("shipsup_showship");
						});
						currentPage++;
						GetCurrentKindShip = shipPages[currentPage - 1].KindShip;
						Debug.Log(GetCurrentKindShip);
						if (shipPages[currentPage - 1].Active)
						{
							partDockRender.VisiblePart(GetCurrentKindShip);
							HoldPart(ships.FirstOrDefault((GroupUnitInfo.Unit x) => x.id == GetCurrentKindShip));
						}
						else
						{
							partDockRender.UnvisiblePart();
						}
					}
					if (currentPage > 1)
					{
						settings.left.gameObject.SetActive(true);
					}
					if (currentPage == shipPages.Count)
					{
						settings.right.gameObject.SetActive(false);
					}
				}
			});
			if (currentPage > 1)
			{
				settings.left.gameObject.SetActive(true);
			}
			else
			{
				settings.left.gameObject.SetActive(false);
			}

			// With a single page, the right button hides whatever currentPage is.
			if (shipPages.Count == 1)
				settings.right.gameObject.SetActive(false);
			if (currentPage == shipPages.Count)
			{
				settings.right.gameObject.SetActive(false);
			}

			GameObject noMoneOverlay = Form.Create(settings.noMoneyOverlayScreen, "Canvas");
			NoMoneyScreen = new NoMoneyScreen(noMoneOverlay.GetComponent<NoMoneyScreenSettings>());

            shopButton = settings.shopButton;
            // Stays hidden until ShowButtonShop is called.
            shopButton.SetActive(false);
            // false stops both ambient loops, and Mute(true) starts them.
            Mute(false);
		}

		/// <summary>
		/// Holds each dock button whose slot on the ship is at or above its max rank and unholds
		/// the others; tags are lower-cased to match the slot keys, and buttons without a slot are
		/// left alone.
		/// </summary>
		private void HoldPart(GroupUnitInfo.Unit ship)
		{
			if (ship == null)
			{
				return;
			}
			Dictionary<string, GroupUnitInfo.Slot> slots = ship.GetDictionary();
			partDockRender.buttons.ForEach(delegate(PartRenderSettings x)
			{
				string key = x.info.tag.ToLower();
				if (slots.ContainsKey(key))
				{
					// The limit is looked up for GetCurrentKindShip; every caller passes the unit
					// of that kind, so the two agree.
					int maxRank = PartShipUtils.Instance.MaxRankForSlot(GetCurrentKindShip, key);
					if (slots[key].currentRank >= maxRank)
					{
						partDockRender.Hold(key);
					}
					else
					{
						partDockRender.Unhold(key);
					}
				}
			});
		}

		public void Mute(bool enable)
		{
			if (enable)
			{
				AudioController.Play("ambientWork");
				AudioController.Play("ambientLargeWoodShip");
			}
			else
			{
				AudioController.Stop("ambientWork");
				AudioController.Stop("ambientLargeWoodShip");
			}
		}

		public void Destroy()
		{
			Form.Destroy(shopButton);

			shipPages.Clear();
			// Saved under the key the constructor reads, so reopening the screen shows the same
			// ship.
			PlayerPrefs.SetString("LastSelectShipForUpgrade", GetCurrentKindShip);
			tutorial?.Stop();
			tutorial = null;
			partDockRender?.Destroy();
			if (settings != null)
			{
				UnityEngine.Object.Destroy(settings.gameObject);
			}
			NoMoneyScreen?.Destroy();
		}

		public void UpdateSwipe()
		{
		}

		public void UpdateParts(List<PartShipData> parts)
		{
			foreach (PartShipData part in parts)
			{
				partDockRender.AddAndUpdate(part);
			}
		}

		public void StartTutorial(GroupUnitInfo.Unit shun)
		{
			// Starts only for the unit with id shun whose attack slot is at rank 0, and only once
			// per screen, since tutorial is cleared only by Destroy.
			if (shun.id.ToLower() == "shun" && shun.attackSide.currentRank == 0 && tutorial==null)
			{
				tutorial = new Task(Tutorial());
			}
		}

		public void UpgradeSlots(GroupUnitInfo.Unit ship)
		{
			// A ship with no page is ignored; the dock is re-held only when the ship is the one on
			// screen.
			ShipPageRender shipPageRender = shipPages.FirstOrDefault((ShipPageRender x) => x.KindShip.ToLower() == ship.id.ToLower());
			if (!(shipPageRender == null))
			{
				shipPageRender.Active = true;
				shipPageRender.Update(ship);
				if (ship.id == GetCurrentKindShip)
				{
					HoldPart(ship);
				}
			}
		}

		/// <summary>
		/// Marks the page active even if it was inactive, plays the setup sound, then shows the
		/// part at rank out of maxRank.
		/// </summary>
		public void SetupDetailToShip(string kindShip, string tagSlot, int rank, int maxRank)
		{
			ShipPageRender shipPageRender = shipPages.FirstOrDefault((ShipPageRender x) => x.KindShip.ToLower() == kindShip.ToLower());
			if (shipPageRender != null)
			{
				shipPageRender.Active = true;
				AudioController.Play("setupPartShip");
				shipPageRender.SetupDetail(tagSlot, rank, maxRank);
			}
		}

		/// <summary>
		/// Guided tip sequence: wait for any dock part use, then for the attack slot's setup button
		/// on the first page, then poll each frame until that slot reaches rank 1; finally show two
		/// closing tips 3 s apart.
		/// </summary>
		private IEnumerator Tutorial()
		{
			StoreTips.Show("Tip.UsePartShip");
			bool tipStatus = false;
			Action<string> action1;
			// The handler is kept in action1 so that same delegate can be unsubscribed after the
			// first use.
			partDockRender.onUsePart += action1 = delegate(string x)
			{
				StoreTips.Hide("Tip.UsePartShip");
				tipStatus = true;
			};
			while(!tipStatus)
            {
                yield return null;
            }
			partDockRender.onUsePart -= action1;
			yield return null;
			StoreTips.Show("Tip.MorePartShip");
			tipStatus = false;
			Action action;
			// Always targets shipPages[0], the first page by name order, not the page on screen.
			shipPages[0].GetPartSlot("attack").onActivateSetupButton = (action = delegate
			{
				StoreTips.Hide("Tip.MorePartShip");
				tipStatus = true;
			});
			while (!tipStatus)
			{
				yield return null;
			}
			shipPages[0].GetPartSlot("attack").onActivateSetupButton = null;
			yield return null;
			Log.AddAction("UpgradeShip", "CanSetupDetail");
			StoreTips.Show("Tip.SetupDetailToShip");
			tipStatus = false;
			while (!tipStatus)
			{
				// Polled every frame; on success there is no yield, so the loop exits on the same
				// frame.
				if (shipPages[0].GetShipSlot("attack").Rank >= 1)
				{
					Log.AddAction("UpgradeShip", "SetupedDetailToShip");
					StoreTips.Hide("Tip.SetupDetailToShip");
					tipStatus = true;
				}
				else
				{
					yield return null;
				}
			}
			StoreTips.Show("Tip.UpgradedShip");
			yield return new WaitForSeconds(3f);
			StoreTips.Hide("Tip.UpgradedShip");
			StoreTips.Show("Tip.CanEnterLeaderboad");
		}

        public void ShowButtonShop(Action onPress){
            // The activeSelf guard stops repeated calls from stacking subscriptions, and after
            // HideButtonShop the next call subscribes again.
            if (!shopButton.activeSelf) {
                shopButton.SetActive(true);
                Button buttonShop = shopButton.GetComponent<Button>();
                // The UniRx subscription is kept so HideButtonShop can dispose of it.
                disposShopButton = buttonShop.onClick.AsObservable().Subscribe(x => onPress());
            }
        }

        public void HideButtonShop(){
            shopButton.SetActive(false);
            disposShopButton?.Dispose();
        }
	}
}
