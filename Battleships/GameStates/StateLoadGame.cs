/*
 * Runs the game's startup sequence as one coroutine. It shows the loading screens, finds a server
 * that answers, authenticates with the social platform and loads the player profile. It then
 * resends any unsaved fight result, loads config and achievements, sets up the shop and
 * notifications, and switches to the lobby. OnEnter builds the forms and starts LoadUserData,
 * which ends by starting Loading, and Loading changes the state. If a social-profile, social-link
 * or profile load fails, the current task is stopped and LoadUserData runs again from the
 * beginning. The `loading` field always refers to whichever task is currently running.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Gamemaker.AchievmentSystem;
using Platforms;
using TaskManager;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using Logger = Helpers.Logger;
using AuthorizationInfo = MainPlayerData.AuthorizationInfo;
using User = Battleships.Users.User;
using UISystem;
using Gamemaker;
using ABTest = Battleships.ServerAPI.ABTest;
using Battleships.Modes;
using Battleships.Users;
using Battleships.Baza;
using UnityEngine.Purchasing;
using static GameStates.Store;
using Debug = UnityEngine.Debug;

namespace GameStates
{
    public class StateLoadGame : StateGameBase
    {
        bool logining;
        /// <summary>
        /// Current coroutine task. Error callbacks stop it through this field and store the fresh
        /// restart here, and the last step replaces it with Loading.
        /// </summary>
        TaskManager.Task loading;

        public StateLoadGame(Game Game) : base(Game)
        {

        }

        public override void OnEnter()
        {
            base.OnEnter();

            // The forms are stored on Game and created only when missing, so entering this state
            // again reuses them. The second form starts hidden and is shown only near the end of
            // loading.
            if (Game.LoadForm == null)
            {
                Game.LoadForm = new UISystem.LoadingForm(
                    Game.Store.screens.FirstOrDefault(x => x.name == "Loading").prefab,
                    "Canvas");
            }

            if (Game.LoadForm2 == null)
            {
                Game.LoadForm2 = new UISystem.LoadingForm(
                    Game.Store.screens.FirstOrDefault(x => x.name == "Loading2").prefab,
                    "Canvas");

                Game.LoadForm2.Hide();
            }

            // Stored so that failures later in LoadUserData can stop this very run and start a new
            // one.
            loading = new Task(LoadUserData());

            AudioController.Play("ambientStart", 0.5f, 0, 0);
        }

        IEnumerator LoadUserData()
        {
            Logger.Log.AddEvent("LoadGame", "Start");

            Game.LoadForm.Show();
            Game.LoadForm.SetPicture("GameStart");
            // Resets the bar, then gives the connectivity check the span 0 to 0.4. Each later step
            // passes its own span, such as 0.4 to 0.45 for authentication.
            Game.LoadForm.Progress(0);
            Game.LoadForm.Progress(0, 0.4f);
            Game.LoadForm.SetVersion(GameInfo.versionClient);
            bool error = false;

            Logger.Log.Info("Check Internet");
            // The second callback runs when the echo fails; it shows the no-internet message and
            // sets the flag that triggers the fallback below.
            yield return Game.Server.Echo(Logger.Log.Info, x =>
                {
                    Game.LoadForm.ShowMessage(Localization.instance.Get("NoInternet"));
                    Logger.Log.AddEvent("LoadGame", "InternetNo");
                    error = true;
                }).WaitFinished();
            // The current URL goes first, so the retry loop tries it again before the alternates.
            List<string> listUrls = new List<string>();
            listUrls.Add(Game.Server.url);
            if (error)
            {
                // The server list is fetched only after a failed echo, and the first column of
                // each row becomes a candidate URL. If this load also fails, only the original URL
                // is retried.
                yield return Game.Server
                    .LoadGameConfig("Servers")
                    .OnOk(sheet =>
                    {
                        for (int i = 0; i < sheet.Length; i++)
                        {
                            listUrls.Add(sheet[i][0]);
                        }
                    }).Run().WaitFinished();
            }
            // Repeats until some URL answers, and Game.Server.url is left on the first one that
            // does. For example, with the list [A, B, C], A fails and B answers, so the URL
            // becomes B and the foreach breaks. The one-second wait still runs once before the
            // loop exits.
            while (error)
            {
                foreach (string url in listUrls)
                {
                    // Reset before each attempt so only that URL's echo decides the result.
                    error = false;
                    Game.Server.url = url;
                    yield return Game.Server.Echo(Logger.Log.Info, x =>
                    {
                        Game.LoadForm.ShowMessage(
                                Localization.instance.Get("NoInternet"));
                            Logger.Log.AddEvent("LoadGame", "InternetNo");
                        error = true;
                        }).WaitFinished();
                    if (!error)
                        break;
                }
                yield return new WaitForSeconds(1f);
            }

            Game.LoadForm.HideMessage();
            Logger.Log.AddEvent("LoadGame", "InternetYes");

            Logger.Log.Info("Authenticate the user");
            Game.LoadForm.Progress(0.4f, 0.45f);
            AuthorizationInfo auth = null;
            // A null result is treated as a failed platform login. The start MonoBehaviour is told
            // to set up a free user, and a second Authenticate call supplies the auth data.
            Game.SocialPlatform.Authenticate(x =>
            {
                if (x == null)
                {
                    Logger.Log.AddEvent("LoadGame", "CantGoogleServiceAuthenticate");
                    Logger.Log.Info("Error authenticate the user");
                    Game.StartMonoBehaviour.SendMessage("AuthFreeUser");
                    Game.SocialPlatform.Authenticate(authLocalData =>
                    {
                        auth = authLocalData;
                    });
                }
                else
                {
                    Logger.Log.AddEvent("LoadGame", "CompletedAuthenticate");
                    auth = x;
                }
            });

            // Polls once per frame until either callback has stored a non-null result.
            while (auth == null)
                yield return null;
            yield return null;

            Logger.Log.Info("Load social profile for the user");
            Game.LoadForm.Progress(0.45f, 0.5f);
            UserData userData = null;

            // Created before the profile request so the SocialLink callback below can set
            // isConnectSocialPlatform on it.
            Game.User = new User();
            // A null profile restarts the whole sequence. Stopping `loading` ends this run,
            // including its wait for userData.
            Game.SocialPlatform.GetUserProfiler(x =>
            {
                if (x == null)
                {
                    Game.LoadForm.ShowMessage(
                        Localization.instance.Get("Error load social profile for the user"));
                    Logger.Log.Info("Error social profiler for the user");
                    Logger.Log.AddEvent("LoadGame", "ErrorLoadSocialProfileUser");
                    loading?.Stop();
                    loading = new Task(LoadUserData());
                }
                else
                {
                    Logger.Log.AddEvent("LoadGame", "CompletedLoadSocialProfileUser");
                    // On non-local platforms the social ID is linked with the user ID saved from
                    // an earlier run. A non-empty reply replaces the profile's ID with the
                    // server's ID, while an empty reply is logged and the social ID is kept. The
                    // local platform uses the profile unchanged.
                    if(!(Game.SocialPlatform is LocalPlatform))
                        Game.Server.SocialLink(
                        x.id,
                        x.id,
                        Game.SocialPlatform.Name,
                        PlayerPrefs.GetString("IDUser_BattleshipsV2")).OnOk(r =>
                        {
                            if(string.IsNullOrEmpty(r))
                            {
                                Game.SendLog("Error","SocialLink","Null response").Run();
                                userData = x;
                            }
                            else
                            {
                                Game.User.isConnectSocialPlatform = true;
                                userData = x;
                                userData.id = r;
                            }
                        }).OnError(e =>
                        {
                            Game.LoadForm.ShowMessage(
                                Localization.instance.Get("NoInternet"));
                            Logger.Log.Info("Error social link for the user");
                            loading?.Stop();
                            loading = new Task(LoadUserData());
                        }).Run();
                    else
                        userData = x;
                }
            });

            // Continues only after one of the success paths above has assigned userData.
            while (userData == null)
                yield return null;

            Game.LoadForm.Progress(0.5f, 0.7f);
            Logger.Log.Info("Load server profiler for the user");
            // On success the profile is published through Info, and its ID and name are saved. The
            // saved ID is what SocialLink sends on the next start. Any error restarts the
            // sequence.
            yield return Game.Server
                .LoadPlayerProfile2(
                    userData.id,
                    userData.name,
                    userData.urlAvatar).OnOk(x =>
                    {
                        Game.User.Info.SetValueAndForceNotify(x);
                        PlayerPrefs.SetString(
                            "IDUser_BattleshipsV2",
                            x.ID);
                        PlayerPrefs.SetString(
                            "Name_BattleshipsV2",
                            x.Name);
                        Logger.Log.AddEvent("LoadGame", "CompletedLoadProfileUser");
                    }).OnError(x =>
                    {
                        Logger.Log.AddEvent("LoadGame", "ErrorLoadProfileUser");
                        Game.LoadForm.ShowMessage(
                            Localization.instance.Get("NoInternet"));
                        Logger.Log.Info("Error load server profiler for the user");
                        loading?.Stop();
                        loading = new Task(LoadUserData());
                    }).Run().WaitFinished();
            
			// Ads are initialized only when none exist yet, and the loaded user ID is passed
			// along.
			if (Game.Advertisement == null)
            {
                Game.StartMonoBehaviour.SendMessage("InitAdmob", Game.User.Info.Value.ID);
            }

            // Marks every upgrade whose required experience is strictly below the player's as
            // already shown. With requiredExp 100, an experience of 150 sets the flag but an
            // experience of 100 does not.
            Game.Store.bazaUpgradeData.upgrades.ForEach(x =>
            {
                if (x.requiredExp < Game.User.Info.Value.Experience)
                {
                    PlayerPrefs.SetInt("Showed" + x.id, 1);
                }
            });

            // A fight result kept locally is resent until the server accepts it, and the key is
            // deleted only on success. The three-second wait follows every attempt, including the
            // successful one.
            if (PlayerPrefs.HasKey("DontSaveResultFight"))
            {
                bool saveFight = false;
                ResultBattle resultFight = JsonUtility.FromJson<ResultBattle>(PlayerPrefs.GetString("DontSaveResultFight"));
                while (!saveFight)
                {
                    yield return Game.Server.FinishFight(resultFight.idFight, resultFight.idWinner, resultFight.capitualtionOwner)
                                .OnOk(x =>
                                {
                                    saveFight = true;
                                    PlayerPrefs.DeleteKey("DontSaveResultFight");
                                }).Run().WaitFinished();
                    yield return new WaitForSeconds(3);                
                }
            }
            

            // Writes the PlayerPrefs changes made above to storage.
            PlayerPrefs.Save();

            // Not awaited, so loading continues while the config arrives. Players with zero
            // experience get InitTests, and the test key is reported outside the editor when a
            // test is active. Everyone else gets LoadTests.
            Game.Server.LoadGameConfig("Config").OnOk(x =>
            {
                if (Game.User.Info.Value.Experience == 0)
                {
                    GameInfo.gameplayConfig = ABTest.InitTests(ABTest.ConvertToDictionary(x));
                    if (ABTest.IsTest && !Application.isEditor)
                        Game.Statistic.UserProperty("ABTest", ABTest.KeyTest);
                }
                else
                {
                    GameInfo.gameplayConfig = ABTest.LoadTests(ABTest.ConvertToDictionary(x));
                }
            }).Run();

            // For a friendinvite link, the link's value is sent as the friend to add for this
            // user.
            Game.DynamicLink
                .Is("friendinvite", x =>
                    Game.Server.AddFriend(Game.User.Info.Value.ID, x)
                        .OnOk(result =>
                        {
                            if (result)
                                Logger.Log.AddEvent("LoadGame", "InvitedFriend");
                        })
                        .Run());

            // Rebuilt on every load, so the list holds one entry per store achievement.
            Game.Achievments = new List<AchievmentSimple>();

            // Saved JSON state is restored when present. Otherwise the achievement starts at zero
            // score and not completed.
            var achState = Game.Store.achievments.ConvertAll(x =>
            {
                string key = "achievment" + x.id;
                if (PlayerPrefs.HasKey(key))
                    return JsonUtility.FromJson<AchievmentSimple.AchievmentSimpleState>(PlayerPrefs.GetString(key));
                return new AchievmentSimple.AchievmentSimpleState()
                { currentScore = 0, isCompleted = false, id = x.id };
            });

            // Each state is paired with its store definition by ID. The completion callback
            // reports 100 percent progress, and when the report returns it saves the state
            // whatever its status.
            achState.ForEach(x => Game.Achievments.Add(new AchievmentSimple(x, Game.Store.achievments.FirstOrDefault(a => a.id == x.id),
                d =>
                {
                    ((ISocialPlatform)Game.SocialPlatform).ReportProgress(d.ID, 100.0, s =>
                    {
                        Debug.Log("Achievment is status save : " + s);
                        PlayerPrefs.SetString("achievment" + d.ID, JsonUtility.ToJson(d.StateData));
                    });
                })));
            AchievmentBatleships.Init(Game.Achievments);

            Game.LoadForm.Progress(0.8f, 0.9f);

            // Waits for the shop setup to finish before scheduling notifications.
            yield return new Task(InitShop()).WaitFinished();

            // Each ID is stopped before it is scheduled again, so every launch moves the reminders
            // forward to 1, 2, 3, 5 and 7 days from now. An exception is sent to the server log
            // and does not interrupt loading.
            try
            {
                Game.Notify.StopNotify(1);
                Game.Notify.StartNotify(1, new TimeSpan(1, 0, 0, 0),
                    "Sky Battleships", "Notify.OneDay", "Notify.OneDayShort");

                Game.Notify.StopNotify(2);
                Game.Notify.StartNotify(2, new TimeSpan(2, 0, 0, 0),
                    "Sky Battleships", "Notify.TwoDayNotify", "Notify.TwoDayNotifyShort");

                Game.Notify.StopNotify(4);
                Game.Notify.StartNotify(4, new TimeSpan(3, 0, 0, 0),
                    "Sky Battleships", "Notify.OneDay", "Notify.OneDayShort");

                Game.Notify.StopNotify(5);
                Game.Notify.StartNotify(5, new TimeSpan(5, 0, 0, 0),
                    "Sky Battleships", "Notify.OneDay", "Notify.OneDayShort");

                Game.Notify.StopNotify(3);
                Game.Notify.StartNotify(3, new TimeSpan(7, 0, 0, 0),
                    "Sky Battleships", "Notify.SevenDayNotify", "Notify.SevenDayNotifyShort");
            }
            catch (Exception e)
            {
                Game.SendLog("ExceptionNotify", e.Message, e.StackTrace).Run();
            }

            Logger.Log.AddEvent("LoadGame", "Finished");

            // The second form is shown for two seconds before the first is hidden.
            Game.LoadForm2.Show();
            yield return new WaitForSeconds(2);

            Game.LoadForm.Hide();

            // Loading takes over the task field and performs the state change.
            loading = new Task(Loading());
            GC.Collect();
        }

        /// <summary>
        /// Only products priced in "usd" with a positive Viewprice go to the store. Each purchase
        /// receipt is sent to the server, and the purchasing callback runs only when the server
        /// accepts it. The user ID is captured when InitShop starts.
        /// </summary>
        public IEnumerator InitShop()
        {
            string idUser = Game.User.Info.Value.ID;
            yield return Game.Server.LoadAllShopProducts()
                .OnOk(r =>
                {
                    Game.Purchasing.InitializePurchasing(r
                    .FindAll(p => p.Currency == "usd" && p.Viewprice > 0)
                    .ConvertAll(i => i.ID), (idProduct, tokenRecept, callback) =>
                    {
                        Game.Server.SavePurchasing(idUser, idProduct, tokenRecept)
                            .OnOk(x =>
                            {
                                callback(x);
                                Game.Statistic.UserProperty("PayingUser", "true");
                            }).Run();
                    });
                }).Run().WaitFinished();
        }

        /// <summary>
        /// Waits one frame, fades out the startup ambient sound, then moves to the lobby.
        /// </summary>
        IEnumerator Loading()
        {
            yield return null;
            Logger.Log.Info("Finish game load ");

            AudioController.Stop("ambientStart", 0.5f);

            Game.StateControllerGame.SetState<StateLobby>();
        }

        public override void Update()
        {
            base.Update();
        }

        public override void OnLeave()
        {
            base.OnLeave();
        }
    }
}
