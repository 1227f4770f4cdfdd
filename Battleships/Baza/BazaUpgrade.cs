/*
 * Runs the base-upgrade mode. It places a clickable marker over each cannon and building root in
 * the base model. When a marker is clicked, it follows the upgrade chain in the data and shows
 * either an info screen with a build button or a max-level screen. Pressing build creates an
 * UpgradeState and passes it to RunUpgrade. RunUpgrade starts the Build coroutine as a task, which
 * counts down real time and updates the timer, progress bar and boost cost once per second, then
 * adds the cannon or building to the base and raises onUpgradeFinished. All screens are parented
 * under RootScreen and share the selected slot, the button subscriptions and the camera
 * controller, so dragging the camera closes screens and previews. The owner toggles the mode with
 * Activate and Deactivate and tears everything down once with Destroy.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Animations;
using UnityEngine.EventSystems;
using UISystem;
using TaskManager;
using EntityRenderSystem;
using Battleships.Camera;
using UnityEngine.UI;
using UniRx;
using MainPlayerData.User;
using CommanderData;
using System.Linq;
using System;
using Helpers.Logger;
using Battleships.User.ItemUnlock;

namespace Battleships.Baza
{
    /// <summary>
    /// Owns the upgrade UI, the slot markers and the countdown task. Destroy also destroys the base
    /// and the render root, so call it only when the whole base view goes away.
    /// </summary>
    public class BazaUpgrade
    {
        /// <summary>
        /// Serializable configuration. nameCannonRoot must match a model node's name exactly, while
        /// nameBuildingRoot only needs to appear inside it. Upgrades form chains linked by prevID
        /// and nextID, and a chain root has an empty prevID.
        /// </summary>
        [System.Serializable]
        public class BazaUpgradeData
        {
            public string nameCannonRoot;
            public string nameBuildingRoot;

            [Helpers.CopyDeep]
            public CameraGodViewSettings settingsCamera;

            [Helpers.CopyDeep]
            public List<UpgradeInfoData> upgrades = new List<UpgradeInfoData>();
        }

        private BazaUpgradeData data;

        public RectTransform RootScreen { get; private set; }

        private Baza baza;
        /// <summary>
        /// The slot currently highlighted. ShowActive is called on the old value before it is
        /// replaced or cleared, so only one slot looks selected at a time.
        /// </summary>
        private SlotBuildingRender selectSlot;
        private BazaUpgradeRenderSettings render;
        /// <summary>
        /// Set only in RunUpgrade from the info screen, so ShowNoResource needs an upgrade to have
        /// been started first.
        /// </summary>
        private Animator animUpradeInfo;
        private List<SlotBuildingRender> allSlots = new List<SlotBuildingRender>();
        private CommanderData.CommanderInfo playerInfo;

        /// <summary>
        /// screenSelect lives until Destroy. The build, cannot-build and complete screens are
        /// created on first use and destroyed again in Deactivate.
        /// </summary>
        private GameObject screenSelect;
        private GameObject screenBuild;
        private GameObject screenCannotBuild;
        private GameObject screenComplete;
        private GameObject adsButton;
        private GameObject shopButton;
        /// <summary>
        /// Wraps adsButton and drives its lock state and timer from win count, stored unlock count
        /// and whether the player has paid.
        /// </summary>
        private LockedTimeItem lockedAdsChest;

        /// <summary>
        /// The int is the place number. The string is the slot kind for onSelectPlace and the
        /// upgrade id for start and finish.
        /// </summary>
        public System.Action<int, string> onSelectPlace;
        public System.Action<UpgradeState> onBoost;
        public System.Action<int, string> onUpgradeStart;
        public System.Action<int, string> onUpgradeFinished;

        /// <summary>
        /// Pending one-second timer that shows the lock overlay. It is cancelled on the next
        /// selection and on upgrade start so the overlay cannot pop up over a different screen.
        /// </summary>
        private Helpers.Timer delayShowLockScreen;

        /// <summary>
        /// Button subscriptions, disposed before a new subscription or a screen change so one click
        /// never fires stale handlers.
        /// </summary>
        private IDisposable disposAdsButton;
        private IDisposable disposShopButton;
        private IDisposable buttonBuild;
        private IDisposable buttonBoost;
        private IDisposable buildOk;

        /// <summary>
        /// When true, sounds are allowed: Mute(true) starts the ambience. While false, the
        /// finishing sound is queued in muteEnableSounds and played on the next Mute(true).
        /// </summary>
        private bool mute = false;
        private List<string> muteEnableSounds = new List<string>();
        /// <summary>
        /// The countdown task running Build, if any. It is stopped by Deactivate, Reset and
        /// Destroy.
        /// </summary>
        private TaskManager.Task build;
        /// <summary>
        /// One shared one-second wait, so the countdown refreshes once per second without
        /// allocating each loop.
        /// </summary>
        private WaitForSeconds delayTimeUpdate = new WaitForSeconds(1);

        public bool IsUpgrading { get; private set; }
        public UpgradeState CurrentUpgradeState { get; private set; }

        public CameraStreamBattleController View { get; set; }

        /// <summary>
        /// RootScreen must exist before any SetupScreen call, because every screen is reparented
        /// under it.
        /// </summary>
        public BazaUpgrade(GameObject root, Baza baza, BazaUpgradeData data, CommanderInfo playerInfo)
        {
            this.playerInfo = playerInfo;

            View = new CameraStreamBattleController(new CameraGodView(data.settingsCamera));
            // Dragging the camera drops all button subscriptions, hides every screen and preview,
            // and returns the selected slot to its normal look. selectSlot itself stays set.
            View.onDragDelta += () =>
            {
                buildOk?.Dispose();
                buttonBoost?.Dispose();
                buttonBuild?.Dispose();
                screenSelect?.SetActive(false);
                screenBuild?.SetActive(false);
                screenComplete?.SetActive(false);
                screenCannotBuild?.SetActive(false);

                baza.ColonyHealth.HidePreviewBuilding();
                baza.HidePreviewCannon();

                selectSlot?.ShowActive();
            };

            this.data = data;
            this.baza = baza;

            render = root.GetComponent<BazaUpgradeRenderSettings>();

            // The root screen is cloned under the "Canvas" form and centred horizontally, keeping
            // its y and z.
            RootScreen = GameObject.Instantiate(render.rootScreen).GetComponent<RectTransform>();
            RootScreen.SetParent(CanvasUtility.Get("Canvas").GetComponent<Transform>());
            RootScreen.localPosition = new Vector3(0, RootScreen.localPosition.y, RootScreen.localPosition.z);
            RootScreen = RootScreen.GetComponent<RectTransform>();

            // The template is enabled while cloning so the clones start active, then disabled
            // again after the loops so the template itself stays hidden.
            render.modeSlotBuilding.SetActive(true);
            // Cannon roots match the configured name exactly. Each match gets its own marker
            // parented to root and tracking that node's transform.
            List<GameObject> cannons = Helpers.HierarchyHelpers.GetAllGameObjects(render.modelBaza, true).FindAll(x => x.name == data.nameCannonRoot);
            foreach (GameObject item in cannons)
            {
                GameObject slot = GameObject.Instantiate(render.modeSlotBuilding);
                slot.GetComponent<Transform>().SetParent(root.GetComponent<Transform>());

                SlotBuildingRender slotBuilding = new SlotBuildingRender(slot, item.GetComponent<Transform>());
                allSlots.Add(slotBuilding);
            }

            // Building roots match by substring, so numbered nodes sharing the configured prefix
            // each get a marker.
            List<GameObject> buildings = Helpers.HierarchyHelpers.GetAllGameObjects(render.modelBaza, true).FindAll(x => x.name.Contains(data.nameBuildingRoot));
            foreach (GameObject item in buildings)
            {
                GameObject slot = GameObject.Instantiate(render.modeSlotBuilding);
                slot.GetComponent<Transform>().SetParent(root.GetComponent<Transform>());

                SlotBuildingRender slotBuilding = new SlotBuildingRender(slot, item.GetComponent<Transform>());
                allSlots.Add(slotBuilding);
            }
            render.modeSlotBuilding.SetActive(false);

            // A click restores the previous slot's look, records the clicked one, then opens its
            // upgrade info through SelectBuilding.
            allSlots.ForEach(x => x.Input.Click +=
                (buildingRender, eventData) =>
                {
                    selectSlot?.ShowActive();

                    selectSlot = x;
                    SelectBuilding(x.PlaceNum, x.KindPlace);
                });

            // Collected after the markers are parented under root, so their triggers are included
            // in what View listens to.
            EventTrigger[] slotsTrigeres = root.GetComponentsInChildren<EventTrigger>();
            View.AddListeners(slotsTrigeres);

            screenSelect = UISystem.Form.Create(render.screenSelectPlace, "Canvas");
            screenSelect.SetActive(false);
            SetupScreen(screenSelect);

            adsButton = UISystem.Form.Create(render.adsButton, "Canvas");
            // The ads button starts visible only when stats exist and at least two fights are won.
            // HideButtonAdvertisement then locks the chest and starts its timer without changing
            // this visibility.
            if (playerInfo.Stats != null && playerInfo.Stats.FightsWin >= 2)
            {
                adsButton.SetActive(true);
            }
            else
            {
                adsButton.SetActive(false);
            }
            SetupScreen(adsButton);
            lockedAdsChest = new LockedTimeItem(adsButton);
            HideButtonAdvertisement();

            shopButton = UISystem.Form.Create(render.shopButton, "Canvas");
            shopButton.SetActive(false);
            SetupScreen(shopButton);
        }

        /// <summary>
        /// Deactivate runs first, while the base and screens are still referenced, to hide markers
        /// and destroy the temporary screens. Then the persistent forms, the base, the render root
        /// and all markers are destroyed.
        /// </summary>
        public void Destroy()
        {
            Deactivate();

            lockedAdsChest?.Destroy();
            lockedAdsChest = null;

            UISystem.Form.Destroy(screenSelect);
            UISystem.Form.Destroy(adsButton);
            UISystem.Form.Destroy(shopButton);
            screenSelect = null;   

            baza.Destroy();
            baza = null;

            GameObject.Destroy(render.gameObject);

            onSelectPlace = null;
            onBoost = null;
            onUpgradeStart = null;
            onUpgradeFinished = null;
            data = null;
            
            allSlots.ForEach(x => x.Destroy());
            allSlots.Clear();
            selectSlot = null;
            animUpradeInfo = null;

            playerInfo = null;
            RootScreen = null;
            CurrentUpgradeState = null;
            View = null;

            muteEnableSounds?.Clear();
            muteEnableSounds = null;

            delayTimeUpdate = null;

            build?.Stop();
        }

        /// <summary>
        /// Only the base, markers and selection screen come back. Temporary screens are recreated
        /// on demand by SelectBuilding or RunUpgrade.
        /// </summary>
        public void Activate()
        {
            baza.Render.SetActive(true);
            allSlots.ForEach(x => 
            {
                x.Show();
            });
            screenSelect?.SetActive(true);
        }

        /// <summary>
        /// The temporary screens are destroyed rather than hidden and their fields nulled, so the
        /// next use builds fresh copies. The countdown is also stopped.
        /// </summary>
        public void Deactivate()
        {
            allSlots.ForEach(x => 
            {
                x.Hide();
            });
            screenSelect?.SetActive(false);
            baza.Render.SetActive(false);

            UISystem.Form.Destroy(screenBuild);
            UISystem.Form.Destroy(screenComplete);
            UISystem.Form.Destroy(screenCannotBuild);
            screenBuild = null;  
            screenComplete =null;
            screenCannotBuild =null;   

            build?.Stop();
        }

        /// <summary>
        /// Turning sound on starts the bird and ambient loops and flushes any sounds queued while
        /// it was off. Turning it off stops only the two loops.
        /// </summary>
        public void Mute(bool enable)
        {
            mute = enable;

            if (enable)
            {
                AudioController.Play("cryBird");
                AudioController.Play("ambientBaza");

                muteEnableSounds.ForEach(x => AudioController.Play(x));
                muteEnableSounds.Clear();
            }
            else
            {
                AudioController.Stop("cryBird");
                AudioController.Stop("ambientBaza");
            }
        }

        /// <summary>
        /// Pans to a point 0.2 units past the slot on z while keeping the camera's current height.
        /// For example, a slot at (3,0,5) with the camera at y 10 gives the target (3,10,5.2).
        /// </summary>
        public void LookTo(SlotBuildingRender slotBuildingRender)
        {
            if(slotBuildingRender == null) return;

            Vector3 left = slotBuildingRender.Transform.position + new Vector3(0, 0, 0.2f);
            left.y = View.godView.Camera.transform.position.y;
            View.MoveTo(left, 1);
        }

        /// <summary>
        /// Clears the previous selection's UI, focuses the camera on selectSlot, then resolves
        /// which upgrade comes next for the place. The result is either the info screen with a
        /// build button, an experience lock, or the cannot-build screen.
        /// </summary>
        public void SelectBuilding(int placeNumKey, string kindPlace)
        {
            buttonBuild?.Dispose();

            screenBuild?.SetActive(false);
            screenSelect?.SetActive(false);
            screenCannotBuild?.SetActive(false);
            screenComplete?.SetActive(false);

            delayShowLockScreen?.Cancel();

            LookTo(selectSlot);
            selectSlot?.ShowSelect();

            UpgradeInfoData upgrade = null;
            UpgradeInfoData upgradeCurrent = null;
            // With no recorded place the slot is empty, so the first chain root whose id contains
            // the kind, ignoring case, is offered. Current and next are then the same, and the
            // shown deltas are zero.
            BuildingPlace place = baza.BuildingPlaces.FirstOrDefault(x => x.numePlace == placeNumKey);
            if (place == null)
            {
                // Main building, cannon
                upgrade = data.upgrades.FirstOrDefault(x => x.prevID == "" && x.id.ToLower().Contains(kindPlace.ToLower()));
                upgradeCurrent = upgrade;
            }
            else
            {
                // For an occupied place, the current level is the entry whose id equals the
                // place's nameKey, and the offer is that entry's nextID.
                upgradeCurrent = data.upgrades.FirstOrDefault(x => x.id.ToLower() == place.nameKey.ToLower());
                upgrade = data.upgrades.FirstOrDefault(x => x.id.ToLower() == upgradeCurrent.nextID.ToLower());
            }

            if (upgrade != null)
            {
                baza.ColonyHealth.HidePreviewBuilding();
                baza.HidePreviewCannon();
                // An id containing "building" previews on the colony, and anything else previews
                // as a cannon.
                if (upgrade.id.ToLower().Contains("building"))
                {
                    baza.ColonyHealth.ShowPreviewBuilding(placeNumKey, upgrade.id.ToLower());
                }
                else
                {
                    baza.ShowPreviewCannon(placeNumKey, upgrade.id.ToLower());
                }
            }

            // No next entry means the place is at its top level, so only the cannot-build screen
            // is shown.
            if (upgrade == null)
            {
                // MAX upgrade level
                if (screenCannotBuild == null)
                {
                    screenCannotBuild = UISystem.Form.Create(render.screenCannotBuild, "Canvas");
                    SetupScreen(screenCannotBuild);
                }

                Helpers.Timer.In(0.5f, () => Log.ShowScreen("bazaup_no_upgrade"));
                screenCannotBuild.SetActive(true);
                // Moved to the first sibling under RootScreen, so it draws behind the screens
                // after it.
                screenCannotBuild.gameObject.GetComponent<RectTransform>().SetAsFirstSibling();

                onSelectPlace?.Invoke(placeNumKey, kindPlace);
            }
            else
            {
                if (screenBuild == null)
                {
                    screenBuild = UISystem.Form.Create(render.screenUpgradeInfo, "Canvas");
                    SetupScreen(screenBuild);
                }

                screenBuild.SetActive(true);
                var screenBuildPrevSettings = screenBuild.GetComponent<UpgradeInfoSettngs>();
                screenBuildPrevSettings.gameObject.GetComponent<RectTransform>().SetAsFirstSibling();

                // The build screen is reused between selections, so every part is reset here:
                // build and boost hidden, timer hidden, build button shown.
                screenBuildPrevSettings.makeBuild.SetActive(false);
                screenBuildPrevSettings.lockUpgrade.gameObject.SetActive(false);
                VisibleButtonBoost(screenBuildPrevSettings, false);
                screenBuildPrevSettings.timeLeft.gameObject.SetActive(false);
                VisibleButtonBuild(screenBuildPrevSettings, true);

                screenBuildPrevSettings.name.AddValue(upgrade.nameKey, true);
                screenBuildPrevSettings.preview.sprite = upgrade.previewBuild;
                RenderParametersUpgrade(upgrade, upgradeCurrent, screenBuildPrevSettings.parameters);

                // Hours include whole days, so 93784 s, which is 1 day 2:03:04, displays as
                // "26","03","04".
                TimeSpan time = TimeSpan.FromSeconds(upgrade.timeSec);
                screenBuildPrevSettings.timeTotal.gameObject.SetActive(true);
                screenBuildPrevSettings.timeTotal.AddValue(
                    string.Format("{0:00}", time.Hours + time.Days * 24),
                    string.Format("{0:00}", time.Minutes),
                    string.Format("{0:00}", time.Seconds),
                    false);



                onSelectPlace?.Invoke(placeNumKey, kindPlace);

                // If the player lacks the required experience, the build button is hidden and the
                // required amount shown. The lock overlay appears a second later unless the
                // selection changes first.
                if (upgrade.requiredExp > (playerInfo as PersonalInfo).Experience)
                {
                    VisibleButtonBuild(screenBuildPrevSettings, false);
                    screenBuildPrevSettings.lockAmount.AddValue(upgrade.requiredExp.ToString(), false);

                    delayShowLockScreen = Helpers.Timer.In(1,
                            () =>
                            {
                                screenBuildPrevSettings.lockUpgrade.gameObject.SetActive(true);
                            });
                }
                else
                {
                    screenBuildPrevSettings.lockUpgrade.gameObject.SetActive(false);
                    VisibleButtonBuild(screenBuildPrevSettings, true);

                    // Clicking build starts with the full duration as timeLeft, raises
                    // onUpgradeStart, then runs the same path used for resumed upgrades.
                    buttonBuild = screenBuildPrevSettings.buttonBuild.onClick.AsObservable().Subscribe(x =>
                    {
                        CurrentUpgradeState = new UpgradeState { id = upgrade.id, place = placeNumKey, timeLeft = (float)time.TotalSeconds };
                        onUpgradeStart?.Invoke(placeNumKey, upgrade.id);

                        RunUpgrade(CurrentUpgradeState);
                    });

                    Helpers.Timer.In(0.5f, () => Log.ShowScreen("bazaup_select_building"));
                }
            }
        }

        /// <summary>
        /// Toggles the button's parent, so the button's whole container hides with it.
        /// </summary>
        private void VisibleButtonBuild(UpgradeInfoSettngs screenBuildPrevSettings, bool visible)
        {
            screenBuildPrevSettings.buttonBuild.GetComponent<Transform>().parent.gameObject.SetActive(visible);
        }

        private void VisibleButtonBoost(UpgradeInfoSettngs screenBuildPrevSettings, bool visible)
        {
            screenBuildPrevSettings.buttonBoostBuild.GetComponent<Transform>().parent.gameObject.SetActive(visible);
        }

        /// <summary>
        /// Unlocks the chest and restarts its timer. It subscribes only while no subscription
        /// exists, so onPress from the first call stays in effect until HideButtonAdvertisement.
        /// </summary>
        public void ShowButtonAdvertisement(System.Action onPress)
        {
            adsButton.SetActive(true);
            lockedAdsChest.Unlock(true);
            lockedAdsChest.RunTimer(playerInfo.Stats.FightsWin,
                                    PlayerPrefs.GetInt("countUnlocksItemFromLastFight", 0),
                                    playerInfo.Payments > 0);

            if (disposAdsButton == null)
            {
                Button button = adsButton.GetComponent<Button>();
                disposAdsButton = button.onClick.AsObservable().Subscribe(x =>
                {
                    onPress();
                });
            }
        }

        /// <summary>
        /// Subscribes only when the button is currently hidden, so repeated calls do not stack
        /// handlers and the first onPress is kept.
        /// </summary>
        public void ShowButtonShop(System.Action onPress)
        {
            if (shopButton.activeSelf == false)
            {
                shopButton.SetActive(true);

                Button button = shopButton.GetComponentInChildren<Button>();
                disposShopButton = button.onClick.AsObservable().Subscribe(x => onPress());
            }
        }

        public void HideButtonShop()
        {
            shopButton.SetActive(false);

            disposShopButton?.Dispose();
        }

        /// <summary>
        /// Locks the chest and restarts its timer, treating missing stats as zero wins. The click
        /// subscription is dropped and nulled so the next Show subscribes again.
        /// </summary>
        public void HideButtonAdvertisement()
        {
            lockedAdsChest.Unlock(false);
            lockedAdsChest.RunTimer(playerInfo.Stats?.FightsWin ?? 0,
                        PlayerPrefs.GetInt("countUnlocksItemFromLastFight", 0),
                        playerInfo.Payments > 0);

            disposAdsButton?.Dispose();
            disposAdsButton = null;
        }

        /// <summary>
        /// Accepts any state, so a stored state with a smaller timeLeft resumes mid-way. It closes
        /// other UI, disables camera drag, previews the result, selects and focuses the slot, fills
        /// the info screen and starts the countdown task.
        /// </summary>
        public void RunUpgrade(UpgradeState state)
        {
            CurrentUpgradeState = state;
            IsUpgrading = true;
            delayShowLockScreen?.Cancel();

            buildOk?.Dispose();
            buttonBoost?.Dispose();
            buttonBuild?.Dispose();
            screenSelect?.SetActive(false);
            screenBuild?.SetActive(false);
            screenComplete?.SetActive(false);
            screenCannotBuild?.SetActive(false);

            View.Draggable = false;

            if (state.id.ToLower().Contains("building"))
            {
                baza.ColonyHealth.ShowPreviewBuilding(state.place, state.id.ToLower());
            }
            else
            {
                baza.ShowPreviewCannon(state.place, state.id.ToLower());
            }

            

            var slot = allSlots.FirstOrDefault(x => x.PlaceNum == state.place);
            selectSlot?.ShowActive();
            selectSlot = slot;
            LookTo(selectSlot);
            slot.ShowSelect();

            if (screenBuild == null)
            {
                screenBuild = UISystem.Form.Create(render.screenUpgradeInfo, "Canvas");
                SetupScreen(screenBuild);
            }

            screenBuild.SetActive(true);
            var screenBuildPrevSettings = screenBuild.GetComponent<UpgradeInfoSettngs>();
            UpgradeInfoData upgrade = data.upgrades.FirstOrDefault(x => x.id.ToLower() == state.id.ToLower());
            // The previous level is the entry whose nextID is this id. Chain roots have none, so
            // they compare against themselves and show zero deltas.
            UpgradeInfoData upgradePreview = data.upgrades.FirstOrDefault(x => x.nextID.ToLower() == state.id.ToLower());
            if (upgradePreview == null)
            {
                upgradePreview = upgrade;
            }

            screenBuildPrevSettings.gameObject.GetComponent<RectTransform>().SetAsFirstSibling();

            VisibleButtonBuild(screenBuildPrevSettings, false);
            screenBuildPrevSettings.timeTotal.gameObject.SetActive(false);

            // The boost button appears one second after start. The finish handler cancels this
            // timer if the build ends sooner.
            Helpers.Timer buttonBoostTimer = Helpers.Timer.In(1,
                    () =>
                    {
                        VisibleButtonBoost(screenBuildPrevSettings, true);
                    });

            screenBuildPrevSettings.timeLeft.gameObject.SetActive(true);

            screenBuildPrevSettings.name.AddValue(upgrade.nameKey, true);
            // Shows the full boost cost at first. Build then lowers it each second as time runs
            // out.
            screenBuildPrevSettings.costBoost.AddValue(upgrade.costBoost.ToString(), false);
            RenderParametersUpgrade(upgrade, upgradePreview, screenBuildPrevSettings.parameters);
            animUpradeInfo = screenBuildPrevSettings.gameObject.GetComponent<Animator>();
            buttonBoost = screenBuildPrevSettings.buttonBoostBuild.onClick.AsObservable().Subscribe(x =>
            {
                onBoost?.Invoke(state);
            });

            Helpers.Timer.In(0.5f, () => Log.ShowScreen("bazaup_start_building"));
            screenBuildPrevSettings.makeBuild.SetActive(true);
            build = new Task(Build(screenBuildPrevSettings, state), true);
            // When the flag is set, nothing happens here. Otherwise the completion screen is
            // shown, markers reappear and camera drag is enabled again.
            build.Finished += (manual) =>
            {
                buttonBoostTimer?.Cancel();
                IsUpgrading = false;

                if (manual)
                {
                    // Boost
                }
                else
                {
                    // The completion screen is created and centred once, then only reactivated on
                    // later finishes.
                    if (screenComplete == null)
                    {
                        screenComplete = UISystem.Form.Create(render.screenBuildComplete, "Canvas");
                        SetupScreen(screenComplete);

                        RectTransform scrRect = screenComplete.GetComponent<RectTransform>();
                        scrRect.localPosition = new Vector3(0, scrRect.localPosition.y, scrRect.localPosition.z);
                    }
                    else
                    {
                        screenComplete.SetActive(true);
                    }


                    var completeSettings = screenComplete.GetComponent<CompleteBuildSettings>();
                    completeSettings.gameObject.GetComponent<RectTransform>().SetAsFirstSibling();

                    completeSettings.name.AddValue(upgrade.nameKey, true);
                    // OK returns to the selection screen through Reset.
                    buildOk = completeSettings.buttonOk.onClick.AsObservable().Subscribe(x => Reset());

                    RenderParametersUpgrade(upgrade, upgradePreview, completeSettings.parameters);

                    selectSlot?.ShowBuildFinished();

                    // Build hid every marker except the selected one, so all are shown again here.
                    allSlots.ForEach(x => 
                    {
                        x.Show();
                    });

                    Helpers.Timer.In(0.5f, () => Log.ShowScreen("bazaup_finish_building"));
                    Helpers.Timer.In(0.7f, () => Log.ShowScreen("bazaup_show_select"));
                    View.Draggable = true;
                    screenBuildPrevSettings.makeBuild.SetActive(false);
                }
            };
        }

        /// <summary>
        /// Fills text fields by index with each parameter's name, new amount and the change from
        /// the preview. For example, amount 150 against 120 shows "150" and "30".
        /// upgradePreview.info must have at least as many entries as upgrade.info.
        /// </summary>
        private void RenderParametersUpgrade(UpgradeInfoData upgrade, UpgradeInfoData upgradePreview, List<TextExtended> parmsUpgrade)
        {
            for (int i = 0; i < upgrade.info.Length; i++)
            {
                var item = upgrade.info[i];
                var itmPreview = upgradePreview.info[i];

                if (parmsUpgrade.Count > i)
                {
                    float deltaChange = item.amount - itmPreview.amount;
                    parmsUpgrade[i].AddValue(
                        item.nameKey,
                        item.amount.ToString(),
                        deltaChange.ToString(), true);
                }
                else
                {
                    UnityEngine.Debug.LogError("Upgrade Info : No text field for output infromation !");
                }
            }

            // All fields are enabled, then those past the parameter count are hidden. With 5
            // fields and 3 parameters, indices 3 and 4 are hidden.
            parmsUpgrade.ForEach(x => x.gameObject.SetActive(true));
            if (parmsUpgrade.Count > upgrade.info.Length)
            {
                parmsUpgrade.GetRange(upgrade.info.Length, parmsUpgrade.Count - upgrade.info.Length).ForEach(x => x.gameObject.SetActive(false));
            }
        }

        /// <summary>
        /// Countdown coroutine. It hides the other markers, fixes an end time in real time so time
        /// scale has no effect, and loops once per second. It stops after adding the result to the
        /// base.
        /// </summary>
        private IEnumerator Build(UpgradeInfoSettngs screenBuildPrevSettings, UpgradeState stateUpgrade)
        {
            allSlots.ForEach(x =>
            {
                if(x != selectSlot) x.Hide();
            });

            if(mute)
            {
                AudioController.Play("startBuilding");
            }

            // Fixing the end time from timeLeft lets a resumed state finish at the right moment.
            var time = Time.realtimeSinceStartup + stateUpgrade.timeLeft;

            var upgradeCurrent = data.upgrades.FirstOrDefault(x => x.id.ToLower() == stateUpgrade.id.ToLower());

            ProgressBar progressBar = new ProgressBar(screenBuildPrevSettings.progressBuild.gameObject);
            progressBar.SetMaxLenght(1);
            GameObject timerFull = screenBuildPrevSettings.timeLeft.gameObject; 
            GameObject timerMinSec = screenBuildPrevSettings.timeLeftMinSec.gameObject;
            GameObject timerSec = screenBuildPrevSettings.timeLeftSec.gameObject;
            while (true)
            {
                TimeSpan t = TimeSpan.FromSeconds(time - Time.realtimeSinceStartup);
                // Progress is the elapsed share of the full timeSec, not of timeLeft. With total
                // 600 s and 150 s left, the bar starts at 0.75.
                progressBar.SetCurrentLenght(1 - ((time - Time.realtimeSinceStartup) / upgradeCurrent.timeSec));

                // The finish test here checks for "cannon" in the id, and every other id is added
                // as a building.
                if (t.TotalSeconds <= 0)
                {
                    if(stateUpgrade.id.ToLower().Contains("cannon"))
                    {
                        baza.HidePreviewCannon();
                        baza.AddCannon(stateUpgrade.place, stateUpgrade.id);
                        onUpgradeFinished?.Invoke(stateUpgrade.place, stateUpgrade.id);
                    }
                    else
                    {
                        baza.ColonyHealth.HidePreviewBuilding();
                        baza.AddBuilding(stateUpgrade.place, stateUpgrade.id);
                        onUpgradeFinished?.Invoke(stateUpgrade.place, stateUpgrade.id);
                    }

                    // The finish sound plays now if sound is allowed, otherwise it is queued for
                    // the next Mute(true).
                    if(mute)
                    {
                        AudioController.Stop("startBuilding");
                        AudioController.Play("finishedBuilding");
                    }
                    else 
                    {
                        muteEnableSounds.Add("finishedBuilding");
                    }

                    screenBuild?.SetActive(false);
                    timerFull.SetActive(false);
                    timerMinSec.SetActive(false);
                    timerSec.SetActive(false);
                    yield break;
                }

                // Three display modes: hh:mm:ss while any hour remains, mm:ss while minutes
                // remain, otherwise ss. Each mode switches objects only when its own one is
                // inactive, so the swap happens once.
                int hours = t.Hours + t.Days * 24;
                if (hours > 0)
                {
                    if(!timerFull.activeSelf)
                    {
                        timerFull.SetActive(true);
                        timerMinSec.SetActive(false);
                        timerSec.SetActive(false);
                    }

                    screenBuildPrevSettings.timeLeft.AddValue(
                        string.Format("{0:00}", hours),
                        string.Format("{0:00}", t.Minutes),
                        string.Format("{0:00}", t.Seconds),
                        false);
                }
                else
                {
                    if (t.Minutes > 0)
                    {
                        if(!timerMinSec.activeSelf)
                        {
                            timerFull.SetActive(false);
                            timerMinSec.SetActive(true);
                            timerSec.SetActive(false);
                        }

                        screenBuildPrevSettings.timeLeftMinSec.AddValue(
                            string.Format("{0:00}", t.Minutes),
                            string.Format("{0:00}", t.Seconds),
                            false);
                    }
                    else
                    {
                        if(!timerSec.activeSelf)
                        {
                            timerFull.SetActive(false);
                            timerMinSec.SetActive(false);
                            timerSec.SetActive(true);
                        }

                        screenBuildPrevSettings.timeLeftSec.AddValue(
                            string.Format("{0:00}", t.Seconds),
                            false);
                    }
                }

                // Boost cost scales with the remaining share and rounds up. For example, cost 100,
                // total 600 s and 250 s left give 41.67, shown as 42.
                screenBuildPrevSettings.costBoost.AddValue(Mathf.CeilToInt((float)(upgradeCurrent.costBoost * (t.TotalSeconds / upgradeCurrent.timeSec))).ToString(),
                    false);
                
                yield return delayTimeUpdate;
            }
        }

        /// <summary>
        /// Returns to the selection screen, releases the selected slot, stops a running countdown
        /// and drops the boost and OK subscriptions.
        /// </summary>
        public void Reset()
        {
            screenSelect?.SetActive(true);
            screenBuild?.SetActive(false);
            screenComplete?.SetActive(false);
            screenCannotBuild?.SetActive(false);

            selectSlot?.ShowActive();
            selectSlot = null;

            if(build != null && build.Running) build?.Stop();
            build = null;
            buttonBoost?.Dispose();
            buildOk?.Dispose();
        }

        public void ShowNoResource()
        {
            // Plays the "Noresource" trigger on the info screen animator captured by RunUpgrade.
            animUpradeInfo.SetTrigger("Noresource");
        }

        /// <summary>
        /// Reparents a screen under RootScreen and zeroes its anchored x, keeping y, so it is
        /// centred horizontally.
        /// </summary>
        private void SetupScreen(GameObject screen)
        {
            RectTransform scrRect = screen.GetComponent<RectTransform>();

            scrRect.SetParent(RootScreen);

            var position = scrRect.anchoredPosition;
            scrRect.anchoredPosition = new Vector2(0, position.y);
        }
    }

    /// <summary>
    /// An upgrade in progress: place number, upgrade id and seconds left. RunUpgrade resumes from
    /// whatever timeLeft it holds.
    /// </summary>
    [System.Serializable]
    public class UpgradeState
    {
        public int place;
        public string id;
        public float timeLeft;
    }
}
