/*
 * Shows a gold or flags reward panel and spawns its resource effect. OpenGold and OpenFlags each
 * build a ChestCoins source from the SourceGoldRenderSetings child of the matching count text,
 * reveal that count's parent, set the amount and fire the open animation. When the "opened" event
 * arrives, the source's spawned resources are forwarded to onSpawnedResource, the source spawns
 * and onOpened runs. Close swaps in a handler that logs the close and schedules onFinish after
 * closeDurationSec. Destroy removes the object, the source and any pending timer.
 */
using System;
using Battleships.Resources;
using Helpers;
using UISystem;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Battleships.Modes
{
    public class RewardRenderSettings : AnimationEventReciever
    {
        public TextExtended countGold;
        public TextExtended countFlags;
        public Button ok;
        public ChestCoins.ChestCoinsData sourceResource;
        /// <summary>
        /// Seconds between firing the Close trigger and invoking onFinish; 1 unless the prefab sets
        /// another value.
        /// </summary>
        public float closeDurationSec = 1.0f;
    }

    public class RewardRender
    {
        public System.Action onOpened;
        public System.Action<ResourceRender2D> onSpawnedResource;
        /// <summary>
        /// Set by the latest OpenGold or OpenFlags call; the opened handler spawns from whichever
        /// source is current.
        /// </summary>
        private ChestCoins source;
        private RewardRenderSettings settings;
        private Animator anim;
        private Timer close = null;

        public RewardRender(GameObject prefab)
        {
            settings = Form.Create(prefab, "Canvas").GetComponent<RewardRenderSettings>();
            anim = settings.gameObject.GetComponent<Animator>();
            settings.events.Add(x =>
            {
                if (x == "opened")
                {
                    // onSpawn is assigned before Spawn, so forwarding is in place for every
                    // resource the source reports.
                    source.onSpawn = (res) =>
                    {
                        onSpawnedResource?.Invoke(res);
                    };
                    source?.Spawn();
                    onOpened?.Invoke();
                    Helpers.Logger.Log.ShowScreen("reward_opened");
                }
            });

        }

        public Button.ButtonClickedEvent Ok => settings.ok.onClick;

        public void Destroy()
        {
            if (settings != null)
            {
                UnityEngine.Object.Destroy(settings.gameObject);
            }
            source?.Destroy();
            close?.Cancel();
            close = null;
        }

        public void OpenGold(int amount)
        {
            source = new ChestCoins(settings.countGold.GetComponentInChildren<SourceGoldRenderSetings>().gameObject, settings.sourceResource, "gold");

            // Only the parent of the count being shown is activated; the other count's parent is
            // left as the prefab has it.
            settings.countGold.GetComponent<Transform>().parent.gameObject.SetActive(true);
            settings.countGold.AddValue(amount.ToString(), false);
            anim.SetTrigger("Open");
        }

        public void OpenFlags(int amount)
        {
            source = new ChestCoins(settings.countFlags.GetComponentInChildren<SourceGoldRenderSetings>().gameObject, settings.sourceResource,"flags");
            settings.countFlags.GetComponent<Transform>().parent.gameObject.SetActive(true);
            settings.countFlags.AddValue(amount.ToString(), false);
            anim.SetTrigger("Open");
        }

        public void Close(System.Action onFinish = null)
        {
            // With no settings, onFinish runs immediately, so callers still get their callback.
            if (settings == null) { onFinish?.Invoke(); return; }
            settings.events.Clear();
            settings.events.Add((x) =>
            {
                if (x == "closed") Helpers.Logger.Log.ShowScreen("reward_closed");
            });

            // close is kept after it fires, so until Destroy resets it, any later Close only
            // replaces the event handler and neither animates nor calls onFinish.
            if (settings != null && close == null)
            {
                anim.SetTrigger("Close");
                close = Timer.In(settings.closeDurationSec, () =>
                {
                    onFinish?.Invoke();
                    close?.Cancel();
                });

            }

        }

        public void Show()
        {
            settings.gameObject.SetActive(true);
        }

        public void Hide()
        {
            settings.gameObject.SetActive(false);
        }

        public void SetSiblingIndex(int index = 50)
        {
            settings.gameObject.GetComponent<RectTransform>().SetSiblingIndex(index);
        }
    }
}
