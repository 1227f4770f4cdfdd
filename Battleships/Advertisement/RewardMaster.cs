/*
 * Shows reward screens as coroutines. ShowGold opens a gold reward and waits a second, then runs
 * the profile update callback and plays a sound. It closes the screen on the first Ok click, or
 * else on its own after a timeout. ShowShipPart opens a box of ship parts and yields until the
 * box's close callback has run.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Battleships.Modes;
using Battleships.Resources;
using CommanderData;
using UniRx;
using UnityEngine;

namespace Battleships.Advertisement
{
	public class RewardMaster
	{
		public static Action<ResourceRender2D> onSpawnedResource;
		public static IEnumerator ShowGold(GameObject prefab, int amountGold, Action onUpdateResource)
		{
			RewardRender rewardRender = new RewardRender(prefab);
			rewardRender.onSpawnedResource = x => onSpawnedResource?.Invoke(x);
			rewardRender.OpenGold(amountGold);
			rewardRender.SetSiblingIndex(19);

			yield return new WaitForSeconds(1f);

			// Обновляем профиль
			onUpdateResource?.Invoke();

			AudioController.Play("rewardGold");

			// Shared by the Ok handler and the timeout so the screen is closed only once,
			// whichever comes first.
			bool closing = false;

			var disposableClick = rewardRender?.Ok.AsObservable().Subscribe(x => {
				if (closing) {
					return;
				}
				closing = true;
				rewardRender?.Close(() => {
					rewardRender?.Destroy();
				});
			});

			// The screen stays open 3 s, then up to two more 2 s steps while it is still open. An
			// untouched screen therefore closes 7 s after the sound.
			yield return new WaitForSeconds(3f);
			if (!closing) {
				yield return new WaitForSeconds(2f);
			}

			if (!closing) {
				yield return new WaitForSeconds(2f);
			}

			disposableClick?.Dispose();
			if (!closing) {
				rewardRender?.Close(() => {
					rewardRender?.Destroy();
				});
			}
		}

		public static IEnumerator ShowShipPart(GameObject prefab, List<PartShipData> parts)
		{
			RewardBoxRender rewardBoxScreen = new RewardBoxRender(prefab);

			bool finish = false;
			rewardBoxScreen.Open(0, parts, () => {
				finish = true;
				rewardBoxScreen.Destroy();
			});

			while (!finish) {
				yield return null;
			}
		}
	}
}
