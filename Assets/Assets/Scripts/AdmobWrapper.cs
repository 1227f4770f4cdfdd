/*
 * Tracks one rewarded-video slot and one interstitial slot, each holding a loading flag and the
 * caller's callbacks. Load and Show put the callbacks on the slot chosen by type and then start
 * the SDK call. The constructor turns every SDK event into a closure posted to a locked queue.
 * Update runs those closures later, so loading flags and callbacks change only on the thread that
 * calls Update.
 */
using System;
using System.Collections.Generic;
using Gamemaker.Advertisement;
using GoogleMobileAds.Api;

namespace Assets.Scripts
{
    /// <summary>
    /// The game's ads through AdMob: a rewarded video (type "REWARD", or "TEST" for the same slot on Google's sample
    /// unit) and an interstitial ("INTER"). AdMob raises its events on its own thread, so they are queued and handled
    /// in Update.
    /// </summary>
    public class AdmobWrapper : IMyAdvertisement
    {
        private const string RewardUnit = "YOUR_REWARD_AD_UNIT_ID";
        private const string TestRewardUnit = "ca-app-pub-3940256099942544/5224354917";
        private const string InterUnit = "YOUR_INTERSTITIAL_AD_UNIT_ID";

        /// <summary>
        /// Each Load or Show overwrites these callbacks, so if Load is called again before the
        /// first load ends, only the newer callbacks hear the result.
        /// </summary>
        private class Slot
        {
            public bool loading;
            public Action onLoaded, onFinish, onClose;
            public Action<string> onFail;
        }

        /// <summary>
        /// Locked on itself because Post runs on SDK threads while Update reads the queue on the
        /// caller's thread.
        /// </summary>
        private readonly Queue<Action> events = new Queue<Action>();
        private readonly Slot rewardSlot = new Slot();
        private readonly Slot interSlot = new Slot();
        private readonly RewardBasedVideoAd reward = RewardBasedVideoAd.Instance;
        private readonly InterstitialAd inter = new InterstitialAd(InterUnit);

        public AdmobWrapper()
        {
            reward.OnAdLoaded += (s, e) => Post(() => Loaded(rewardSlot));
            reward.OnAdFailedToLoad += (s, e) => Post(() => Failed(rewardSlot, e.Message));
            reward.OnAdRewarded += (s, e) => Post(() => rewardSlot.onFinish?.Invoke());
            reward.OnAdClosed += (s, e) => Post(() => rewardSlot.onClose?.Invoke());
            inter.OnAdLoaded += (s, e) => Post(() => Loaded(interSlot));
            inter.OnAdFailedToLoad += (s, e) => Post(() => Failed(interSlot, e.Message));
            inter.OnAdClosed += (s, e) => Post(() => interSlot.onClose?.Invoke());
        }

        /// <summary>
        /// Dequeues under the lock but runs each action outside it. An action posted meanwhile is
        /// run in this same call, and the loop returns once the queue is empty.
        /// </summary>
        public void Update()
        {
            while (true)
            {
                Action next;
                lock (events)
                {
                    if (events.Count == 0)
                        return;
                    next = events.Dequeue();
                }
                next();
            }
        }

        public bool IsLoading(string type) => SlotOf(type).loading;
        /// <summary>
        /// Any type but "INTER" asks the rewarded video, so "TEST" and "REWARD" give the same
        /// answer.
        /// </summary>
        public bool IsLoaded(string type) => type == "INTER" ? inter.IsLoaded() : reward.IsLoaded();
        /// <summary>
        /// Stays false after Load until Update has run the loaded event, even if the SDK already
        /// holds the ad.
        /// </summary>
        public bool IsCanShow(string type) => !IsLoading(type) && IsLoaded(type);

        public void Load(string place, string type, Action onLoaded = null, Action<string> onFail = null)
        {
            Slot slot = SlotOf(type);
            // Cleared only by Loaded or Failed, which run from Update.
            slot.loading = true;
            slot.onLoaded = onLoaded;
            slot.onFail = onFail;
            if (type == "INTER")
                inter.LoadAd(new AdRequest.Builder().Build());
            else
                reward.LoadAd(new AdRequest.Builder().Build(), type == "TEST" ? TestRewardUnit : RewardUnit);
        }

        /// <summary>
        /// onFinish runs when the rewarded video has been watched, onClose when the ad is closed.
        /// </summary>
        public void Show(string place, string type, Action onFinish, Action onClose)
        {
            Slot slot = SlotOf(type);
            slot.onFinish = onFinish;
            slot.onClose = onClose;
            if (type == "INTER")
                inter.Show();
            else
                reward.Show();
        }

        /// <summary>
        /// Every type other than "INTER", such as "TEST", maps to the reward slot.
        /// </summary>
        private Slot SlotOf(string type) => type == "INTER" ? interSlot : rewardSlot;

        private void Post(Action action)
        {
            lock (events)
                events.Enqueue(action);
        }

        private static void Loaded(Slot slot)
        {
            slot.loading = false;
            slot.onLoaded?.Invoke();
        }

        private static void Failed(Slot slot, string message)
        {
            // Clearing the flag lets IsLoading report false, so a caller can try Load again.
            slot.loading = false;
            slot.onFail?.Invoke(message);
        }
    }
}
