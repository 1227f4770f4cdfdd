/*
 * Bootstraps the game from a scene object. Start picks the UI language, builds the Game, drops
 * duplicate instances and fills GameInfo. Depending on platform and flags, it then either calls
 * WebAppHelper.GetConfigurationFromWeb with this object's name (WebGL builds) or sets up Facebook
 * hooks, statistics, server configuration and InitGame directly. Config(string) runs the same
 * statistics, configuration and InitGame steps from a parsed JSON ConfigGame. InitGame wires
 * services, the social platform, connection-loss handling, the shop and the game states, and ends
 * in StateLoadGame.
 */
using System;
using UnityEngine;
using Battleships;
using Battleships.Modes;
using Battleships.Players;
using Battleships.Shops;
using Battleships.ServerAPI;
using Facebook.Unity;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.Multiplayer;
using Helpers;
using Platforms;
using StatisticHoover;
using Gamemaker;
using Gamemaker.Advertisement;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms.Impl;
using System.Linq;
using UnityEngine.SocialPlatforms;

namespace GameStates
{
    public class StartGame : MonoBehaviour
    {
        public string LocalID;
        public string localUserName;
        /// <summary>
        /// Used as the UI language only when useAuthPlatform is false.
        /// </summary>
        public string testLanguage = "Polish";
        public ConnectDataForServer connectAdress;
        /// <summary>
        /// When false, or when running in the editor, Start takes the Develop authorization path
        /// instead of the per-platform switch.
        /// </summary>
        public bool useAuthPlatform;
        public bool verboseLog;
        /// <summary>
        /// Deletes every PlayerPrefs key at start, including the stored user id and name that the
        /// Develop profile and the statistics timers check.
        /// </summary>
        public bool clearLocalData;
        public string currentVersionGame;

        /// <summary>
        /// Set before each CreateSocialPlatform call so the platform choice and this value stay in
        /// step.
        /// </summary>
        public TypeAuthorization AuthorizationID { get; private set; }
        Game game;
        SimpleFormRender noInternetForm;
        void Start()
        {
            Debug.Log(Time.realtimeSinceStartup);
            if (clearLocalData) PlayerPrefs.DeleteAll();
            // Outside the editor with platform auth, Russian, Ukrainian and Belarusian systems get
            // Russian, Polish gets Polish, and all others get English. In the editor with platform
            // auth, the language is left as it is.
            if (!useAuthPlatform)
                UISystem.Localization.instance.currentLanguage = testLanguage;
            else if (!Application.isEditor)
            {
                if (Application.systemLanguage == SystemLanguage.Russian ||
                    Application.systemLanguage == SystemLanguage.Ukrainian ||
                    Application.systemLanguage == SystemLanguage.Belarusian)
                    UISystem.Localization.instance.currentLanguage = "Russian";
                else if (Application.systemLanguage == SystemLanguage.Polish)
                    UISystem.Localization.instance.currentLanguage = "Polish";
                else UISystem.Localization.instance.currentLanguage = "English";
            }

            // Built before the duplicate check, so a duplicate instance also constructs a Game
            // before it returns.
            game = new Game(gameObject);


            Debug.Log("Start Game");
            // Destroy takes effect only after the current frame, so a duplicate returns here
            // instead of running the rest of Start.
            RemoveAllDuplicateGameManager();
            if (FindObjectsOfType<StartGame>().Length > 1) return;

            // The editor always gets verbose logging and the watcher; builds follow the verboseLog
            // flag.
            if (Application.isEditor)
            {
                Helpers.Watcher.Watch.enable = true;
                Helpers.Logger.Log.Verbose = true;
            }
            else Helpers.Logger.Log.Verbose = verboseLog;

            GameInfo.useNetwork = NetworkMode.NetWork;

            GameInfo.useLoadGame = LoadGameMode.Server;

            GameInfo.versionClient = currentVersionGame;
            GameInfo.versionNetworkProtocol = (uint)VersionNetworkProtocol.ver0;
            GameInfo.developLogin = false;


            // Only non-editor builds with useAuthPlatform reach the platform switch. WebGL waits
            // for Config to finish set-up, while Android uses Google Play Games authorization.
            if (!Application.isEditor && useAuthPlatform)
            {
                switch (Application.platform)
                {
                    case RuntimePlatform.WebGLPlayer:
                        WebAppHelper.GetConfigurationFromWeb(name);
                        break;
                    case RuntimePlatform.Android:
                        InitFacebook();
                        StatisticInit();
                        AuthorizationID = TypeAuthorization.GoogleGameService;
                        GameInfo.caching = false;
                        game.Configuration(connectAdress);
                        InitGame();
                        break;
                }
            }
            else
            {
                InitFacebook();
                StatisticInit();
                AuthorizationID = TypeAuthorization.Develop;
                GameInfo.caching = false;
                game.Configuration(connectAdress);
                InitGame();
            }
            Debug.Log(GameInfo.ToString());
        }

        /// <summary>
        /// Static flag read through the focus lambdas given to both share objects in InitGame.
        /// </summary>
        private void OnApplicationFocus(bool focus)
        {
            Game.IsFocus = focus;
        }

        /// <summary>
        /// The editor gets a fake statistics sink and builds get Firebase; game.StatisticInit runs
        /// after the sink is assigned.
        /// </summary>
        void StatisticInit()
        {
            if (Application.isEditor)
                game.Statistic = new StatisticFake(null, null);
            else

                game.Statistic = new Assets.FirebaseStatistic();
            game.StatisticInit();

            // The timer is not stored; its two callbacks report DayOnePlayedTime with D1_ or D2_
            // prefixed to the reported time.
            new SessionTimer(30, 600
                , time => game.Statistic.UserProperty("DayOnePlayedTime", "D1_" + time)
                , time => game.Statistic.UserProperty("DayOnePlayedTime", "D2_" + time)
                );

            // The delayed reports are scheduled only while no stored user id exists, the same key
            // the Develop profile reads.
            if (!PlayerPrefs.HasKey("IDUser_BattleshipsV2"))
            {
                Timer.In(180, () =>
                {
                    // Each callback checks for a loaded user, because the user may still be null
                    // when the timer fires.
                    if (game.User != null)
                    {
                        int fightsFinish = game.User.Info.Value.Stats.FightsFinish;
                        // Only 2 to 5 finished fights are reported, e.g. 3 fights gives "3min_3".
                        if (fightsFinish > 1 && fightsFinish < 6)
                            game.Statistic.UserProperty("PlayFights", "3min_" + fightsFinish);
                    }
                });
                Timer.In(300, () =>
                {
                    if (game.User != null)
                    {
                        int rewardAdsShow = game.User.Info.Value.Stats.ViewRewardAds;
                        if (rewardAdsShow > 0 && rewardAdsShow < 5)
                            game.Statistic.UserProperty("ViewAds", "5min_" + rewardAdsShow);
                    }
                });
                Timer.In(600, () =>
                {
                    if (game.User != null)
                    {
                        int rewardAdsShow = game.User.Info.Value.Stats.ViewRewardAds;
                        if (rewardAdsShow > 1 && rewardAdsShow < 6)
                            game.Statistic.UserProperty("ViewAds", "10min_" + rewardAdsShow);
                        int fightsWin = game.User.Info.Value.Stats.FightsWin;
                        if (fightsWin > 2 && fightsWin < 8)
                            game.Statistic.UserProperty("FightsWin", "10min_" + fightsWin);
                        if (game.User.OpenShop > 0 && game.User.OpenShop < 5)
                            game.Statistic.UserProperty("OpenShop", "10min_" + game.User.OpenShop);
                        if (game.User.BuildShips > 0 && game.User.BuildShips < 500)
                            game.Statistic.UserProperty("BuildShip", "10min_" + (Mathf.RoundToInt(game.User.BuildShips / 30f) * 30f));
                    }
                });
            }
        }

        /// <summary>
        /// Destroys this object's GameObject when more than one StartGame exists. Destroy is
        /// deferred, so Start re-counts instances right after calling this.
        /// </summary>
        void RemoveAllDuplicateGameManager()
        {
            var gms = FindObjectsOfType<StartGame>();

            if (gms.Length > 1) { Destroy(gameObject); return; }
        }

        /// <summary>
        /// Every caller runs game.Configuration first, and the server API is then built from
        /// GameInfo.server["Main"].
        /// </summary>
        public virtual void InitGame()
        {
            game.Server = new ServerAPI(GameInfo.server["Main"]);
            game.Server.RunIntervalCallServer();
            game.DynamicLink = new DynamicLinkReciever(
                "https://play.google.com/store/apps/details?id=com.ZalvoVel.Battleships",
                "battleship.page.link",
                string.Empty,
                "com.ZalvoVel.Battleships");
            game.Share = new ShareContent(() => Game.IsFocus);
            game.ShareFB = new ShareFacebook(() => Game.IsFocus);

            // The store is found in the scene; the no-internet handler below reads its screens
            // list.
            game.Store = FindObjectOfType<Store>();
            // CreateSocialPlatform returns null for Facebook, and for Google when it is
            // unsupported; in those cases the player falls back to a free Develop profile.
            game.SocialPlatform = CreateSocialPlatform(LocalID, localUserName, AuthorizationID);

            if (game.SocialPlatform == null)
                AuthFreeUser();

            // The form is built on the first disconnect and reused after that, then raised to
            // sibling index 1001 after it opens.
            HTTPWrapper.noConnect += s =>
            {
                if (noInternetForm == null)
                {
                    noInternetForm = new SimpleFormRender(game.Store.screens.FirstOrDefault(x => x.name == "NoInternet").prefab);
                }

                noInternetForm.Open();
                noInternetForm.SetSiblingIndex(1001);
            };
            // Closes only if a disconnect has already created the form.
            HTTPWrapper.okConnect += s =>
            {
                if (noInternetForm != null)
                    noInternetForm.Close();
            };

            game.Purchasing = gameObject.AddComponent<Assets.Scripts.Purchaser>();

            Game.Notify = new NotifyController();

            game.Shop = new Battleships.Shops.Shop(game);

            // All four states are registered before SetState picks StateLoadGame as the starting
            // state.
            game.StateControllerGame.AddState(new StateLoadGame(game));
            game.StateControllerGame.AddState(new StateMain(game));
            game.StateControllerGame.AddState(new StateLobby(game));
            game.StateControllerGame.AddState(new StateBattle(game));
            game.StateControllerGame.SetState<StateLoadGame>();
        }

        public void InitAppodeal(string idUser)
        {
        }

        /// <summary>
        /// Update pumps this wrapper once it is non-null.
        /// </summary>
        public void InitAdmob(string idUser)
        {
            Debug.Log("Start Ads");
            game.Advertisement = new Assets.Scripts.AdmobWrapper();
        }

        /// <summary>
        /// An empty id makes CreateSocialPlatform load the stored id and name from PlayerPrefs.
        /// </summary>
        public void AuthFreeUser()
        {
            AuthorizationID = TypeAuthorization.Develop;
            game.SocialPlatform = CreateSocialPlatform(string.Empty, string.Empty, AuthorizationID);
        }
        /// <summary>
        /// If the Google result is null, an existing platform is kept, and only a missing platform
        /// falls back to the free profile.
        /// </summary>
        public void AuthGoogleGameUser()
        {
            AuthorizationID = TypeAuthorization.GoogleGameService;
            ISocialPlatformExt platformExt = CreateSocialPlatform(string.Empty, string.Empty, AuthorizationID);
            if (game.SocialPlatform == null && platformExt == null)
            {
                AuthFreeUser();
                return;
            }

            if (platformExt != null)
                game.SocialPlatform = platformExt;
        }

        /// <summary>
        /// Adds the activator component and maps two logger events to Facebook app events. Config
        /// does not call this, so the WebGL path never gets these hooks.
        /// </summary>
        public void InitFacebook()
        {
            FacebookActivator fb = gameObject.AddComponent<FacebookActivator>();

            const string battleKey = "Battle";
            const string shopKey = "shop";
            const string purchasedKey = "purchased";

            Helpers.Logger.Log.onEvent += (where, whatDo, data) =>
            {
                if (where == shopKey && whatDo == purchasedKey)
                {
                    fb.LogEvent(whatDo);
                    // The last value in the event data becomes the purchase content id.
                    FB.LogAppEvent("fb_mobile_purchase", null, new Dictionary<string, object>
                        {
                            {"fb_content_id", data.Values.Last()}
                        });
                }
                if (where == battleKey && whatDo == "CompleteMission10")
                {
                    fb.LogEvent(whatDo);
                    FB.LogAppEvent("fb_mobile_level_achieved", null, new Dictionary<string, object>
                    {
                        {"fb_level", "10"}
                    });
                }
            };
        }

        public void AuthFacebookUser()
        {
            AuthorizationID = TypeAuthorization.Facebook;
            ISocialPlatformExt platformExt = CreateSocialPlatform(string.Empty, string.Empty, AuthorizationID);
            // Falls back to free only when no platform is set; an existing platform is kept if
            // the result is null.
            if (game.SocialPlatform == null && platformExt == null)
            {
                AuthFreeUser();
                return;
            }
            if (platformExt != null)
                game.SocialPlatform = platformExt;
        }

        void Update()
        {
            if (game == null) return;

            if (game.Advertisement != null)
                game.Advertisement.Update();

            if (game.StateControllerGame != null)
                game.StateControllerGame.Update();

            // Forces a full collection on every 30th frame (frames 30, 60, 90 and so on).
            if(Time.frameCount % 30 == 0)
                GC.Collect();

            // On Android the back button arrives as Escape, and it quits the app.
            if (Application.platform == RuntimePlatform.Android && Input.GetKeyUp(KeyCode.Escape))
            {
                Application.Quit();
            }
        }

        private void OnDestroy()
        {
            OnApplicationQuit();
        }

        private void OnApplicationQuit()
        {
        }

        public void OnApplicationPause(bool pauseStatus)
        {
            // Forwarded only when InitFacebook has created an activator.
            if (FacebookActivator.Instance != null) FacebookActivator.Instance.OnApplicationPause(pauseStatus);
        }

        /// <summary>
        /// Builds the social platform for the given authorization type, or returns null when none
        /// applies. Local uses the given id and name; Develop uses them too, except that an empty
        /// id loads both from PlayerPrefs.
        /// </summary>
        public ISocialPlatformExt CreateSocialPlatform(string localUserID, string localUserName, TypeAuthorization typeAuthorization)
        {
            ISocialPlatformExt platform = null;
            switch (typeAuthorization)
            {
                case TypeAuthorization.Local:
                    LocalUser testProfile;
                    testProfile = new LocalUser();
                    testProfile.SetUserID(localUserID);
                    testProfile.SetUserName(localUserName);
                    platform = new LocalPlatform(testProfile);
                    break;
                case TypeAuthorization.GoogleGameService:
                    if (GooglePlayGames.OurUtils.PlatformUtils.Supported)
                    {
                        PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder()
                            .EnableSavedGames()
                            .WithInvitationDelegate(
                                (Invitation invitation, bool accept) =>
                                {
                                    Debug.Log("invitations from google ");
                                })
                            .WithMatchDelegate(
                                (TurnBasedMatch invitation, bool accept) =>
                                {
                                    Debug.Log("turn based match notifications received");
                                })
                            .Build();
                        // The configuration must be installed before Activate makes Play Games the
                        // active social platform.
                        PlayGamesPlatform.InitializeInstance(config);

                        PlayGamesPlatform.DebugLogEnabled = true;
                        // Activate the Google Play Games platform
                        PlayGamesPlatform.Activate();
                        platform = new GoogleGamePlatform();
                    }
                    break;
                case TypeAuthorization.Facebook:
                    break;
                case TypeAuthorization.Develop:
                    if (string.IsNullOrEmpty(localUserID))
                    {
                        localUserID = PlayerPrefs.GetString("IDUser_BattleshipsV2");
                        localUserName = PlayerPrefs.GetString("Name_BattleshipsV2");
                    }
                    LocalUser profileFree = new LocalUser();
                    profileFree.SetUserID(localUserID);
                    profileFree.SetUserName(localUserName);
                    platform = new LocalPlatform(profileFree);

                    break;
            }

            return platform;
        }

        /// <summary>
        /// Parses a JSON ConfigGame and then follows the same order as Start's direct path:
        /// statistics, authorization type, server configuration, InitGame.
        /// </summary>
        void Config(string data)
        {
            Debug.Log(data);
            ConfigGame configGame = JsonUtility.FromJson<ConfigGame>(data);
            Debug.Log("idUser : " + configGame.idUser);
            StatisticInit();
            AuthorizationID = WebAppHelper.GetTypeAuthorization(configGame.platform);
            game.Configuration((ConnectDataForServer)configGame.server);
            InitGame();
        }
    }
}
