/*
 * Runs a rewarded video ad and grants its reward. Show resets the viewed and closed flags, then
 * sets them in one of two ways. In the editor it picks an outcome at random; otherwise it shows
 * the ad through game.Advertisement, whose callbacks reload the next ad and log the outcome. The
 * editor branch and the close callback then start ShowVideo as a task. ShowVideo reports false and
 * opens a "wait for the video to end" form on an early close. Otherwise it reports true, fetches
 * the reward from the server, shows gold and ship-part screens and passes the package to
 * onUpdateResource.
 */
using System;
using System.Collections;
using System.Linq;
using Battleships.Modes;
using CommanderData;
using GameStates;
using static GameStates.Store;
using Helpers.Logger;
using MainPlayerData.User;
using UnityEngine;
using Logger = Helpers.Logger;

namespace Battleships.Advertisement
{
	public class RewardVideo
	{
		private Game game;
		private bool viewedVideo = false;
		private bool closedVideo = false;

		private RewardRender rewardRender;
		private SimpleFormRender dontCloseVideoReward;

		private float timeStartShowVideo;

		/// <summary>
		/// True from the moment a ShowVideo task is created until that coroutine clears rewardVideo
		/// on any of its exit paths.
		/// </summary>
		public bool IsRewardShow {
			get => rewardVideo != null;
		}

		private TaskManager.Task rewardVideo = null;

		public RewardVideo(Game game)
		{
			this.game = game;
		}

		public void Show(string placeGame, string idPackage, Action<bool> finishedShow, Action<string, ResourcePackage> onUpdateResource)
		{
			viewedVideo = false;
			closedVideo = false;
			timeStartShowVideo = Time.time;

			if (Application.isEditor) {
				// Эмулируем просмотр видео
				if (UnityEngine.Random.Range(0f, 1f) > 0.5f) {
					Debug.Log("Emulate watched video");
					viewedVideo = true;

				} else {
					Debug.Log("Emulate close video");
					viewedVideo = false;
					closedVideo = true;
				}

				rewardVideo = new TaskManager.Task(ShowVideo(idPackage, finishedShow, onUpdateResource), true);
				return;
			}

			// The first callback marks the video as watched and the second runs on close. Both
			// reload the rewarded ad for the next show.
			game.Advertisement.Show("", "REWARD", () => {
				viewedVideo = true;
				closedVideo = false;
				game.Advertisement.Load("", "REWARD", null, x => {
					Logger.Log.AddAction(placeGame, "FailLoad", $"RewardVideo_{idPackage}");
				});
				Logger.Log.AddAction(placeGame, "Finished", $"RewardVideo_{idPackage}");
				if (ServerAPI.ABTest.IsTest && ServerAPI.ABTest.KeyTest.Contains("ship_self_power")) {
					Logger.Log.AddEvent("Test_Ads", ServerAPI.ABTest.KeyTest);
				}
			}, () => {
				game.Advertisement.Load("", "REWARD", null, x => {
					Logger.Log.AddAction(placeGame, "FailLoad", $"RewardVideo_{idPackage}");
				});
				Logger.Log.AddAction(placeGame, "Closed", $"RewardVideo_{idPackage}");
				// A close after a full view keeps viewedVideo true, so ShowVideo still grants the
				// reward. Only a close before the finish counts as closed.
				if (!viewedVideo)
					closedVideo = true;
				rewardVideo = new TaskManager.Task(ShowVideo(idPackage, finishedShow, onUpdateResource), true);
			});
		}

		private IEnumerator ShowVideo(string idPackage, Action<bool> finishedShow, Action<string, ResourcePackage> onUpdateResource)
		{
			yield return new WaitForSeconds(2f);

			// Polls once per frame. viewedVideo is checked first, so it wins if both flags are
			// set.
			while (true) {
				if (viewedVideo) {
					finishedShow?.Invoke(true);
					break;
				}
				if (closedVideo) {
					// Открываем сообщение "Дождитесь окончания видео"
					var formPrefab = game.Store.screens.FirstOrDefault(x => x.name == "DontCloseRewardVideo");
					dontCloseVideoReward = new SimpleFormRender(formPrefab.prefab);
					dontCloseVideoReward.Show();
					dontCloseVideoReward.Open();

					finishedShow?.Invoke(false);
					rewardVideo = null;
					yield break;
				}
				yield return null;
			}
			ResourcePackage reward = null;
			// Получаем информацию о награде
			yield return game.Server.RewardForAds(game.User.Info.Value.ID, idPackage)
			.OnError(x => {
				Logger.Log.AddAction("Ads", "Fail", "SaveServer");
			})
			.OnOk(x => {
				reward = x;
			}).Run().WaitFinished();

			// A failed server call leaves reward null, so the task ends without showing anything
			// or calling onUpdateResource.
			if (reward == null) {
				rewardVideo = null;
				yield break;
			}

			if (reward.gold != 0) {
				var prefabGold = game.Store.screens.FirstOrDefault(x => x.name == "RewardGoldAds");
				yield return RewardMaster.ShowGold(prefabGold.prefab, reward.gold, () => {
					// Обновить ресурсы
					onUpdateResource?.Invoke("gold", reward);
				});
			}

			// Gold is added to the local profile after its screen has closed. This happens even
			// when the amount is zero.
			game.User.Info.Value.MoneyPoint += reward.gold;

			// After the parts box closes, the profile is reloaded from the server and forced onto
			// game.User.Info, so subscribers are notified even if the value compares equal.
			if (reward.shipParts != null && reward.shipParts.Count > 0) {
				var prefabPartShip = game.Store.screens.FirstOrDefault(x => x.name == "RewardBox");
				yield return RewardMaster.ShowShipPart(prefabPartShip.prefab, reward.shipParts);
				yield return game.Server.LoadPlayerProfile2(game.User.Info.Value.ID)
					.OnOk(t => game.User.Info.SetValueAndForceNotify(t))
					.Run()
					.WaitFinished();
			}

			// Обновить ресурсы
			onUpdateResource?.Invoke("", reward);

			rewardVideo = null;
		}
	}
}
