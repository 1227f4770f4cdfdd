/*
 * Collects live People of the player's side at a throttled rate and tallies how many were
 * available, collected and taken. Activate starts the CollectResource loop in a Task, skipped when
 * onlyMatter is true, and subscribes to the people counter and, for the first side only, to
 * registration of collectable objects. Deactivate removes the counter handler and stops the task.
 */
using Gamemaker.Misc;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TaskManager;
using UnityEngine;

namespace Battleships.Players
{
    public class CollectorPeople
    {
        [System.Serializable()]
        public class CollectorPeopleData
        {
            public float IntervalTakeResource = 0.25f;
            public float IntervalCollectResources = 5f;
            /// <summary>
            /// Upper bound on items handled per pass of the loop.
            /// </summary>
            public int CountCanTakeResourceItemInInterval = 5;
            public float precent01CollectPeople = 1f;
        }

        CollectorPeopleData data;
        Task task;
        BattlePlayer player;
        public float TotalCanCollectPeople { get; set; }
        public float TotalCollectPeople { get; set; }
        public int TotalTakedResource { get; private set; }
        public float PrecentCollectPeople { get; set; }
        public float MaxPrecent { get; set; }

        /// <summary>
        /// Raised after each candidate is checked, so the collected count trails it by one.
        /// </summary>
        int totalCanCollectResourceItems = 0;
        int totalCollectedResourceItems = 0;
        /// <summary>
        /// Grows by twice each step's wait; once above 3 s, or when the counter exceeds 100, the
        /// loop sleeps this long and resets it.
        /// </summary>
        float timeLazy = 0;

        public CollectorPeople(CollectorPeopleData data, BattlePlayer player)
        {
            this.data = data;
            this.PrecentCollectPeople = data.precent01CollectPeople;
            this.MaxPrecent = PrecentCollectPeople;
            this.player = player;
        }

        public void Destroy()
        {
            Deactivate();
        }

        public void Activate(bool onlyMatter = false)
        {
            if (!onlyMatter) task = new Task(CollectResource());
            if (player.Side == Modes.Side.First)
            {
                // Adds a handler to each newly registered People of this side, so each take raises
                // TotalTakedResource.
                ObjectCollect.onRegistry += CounterPeopleTaked;
            }
            player.People.Counter.onIncrease += UpTotalCollect;
        }

        void UpTotalCanCollect(object people)
        {
            if (people is People.People && (people as People.People).side == this.player.Side)
            {
                var man = people as People.People;
                TotalCanCollectPeople += man.Amount + man.ExtAmount;
            }
        }

        private void CounterPeopleTaked(object people)
        {
            var man = people as People.People;
                if (man != null && man.side == this.player.Side)
                {
                    man.onTake += () => TotalTakedResource ++;
                }
        }

        void UpTotalCollect(float peopleAmount)
        {
            TotalCollectPeople += peopleAmount;
        }

        public void Deactivate()
        {
            player.People.Counter.onIncrease -= UpTotalCollect;
            task?.Stop();
        }

        IEnumerator CollectResource()
        {
            while (true)
            {
                // Example: IntervalTakeResource 0.25 and percent 1 add 0.165 per item, so after 19
                // items timeLazy passes 3 and the next pass waits about 3.1 s.
                if (player.People.Counter.Amount.Value > 100 || timeLazy > 3f)
                {
                    yield return new WaitForSeconds(timeLazy);
                    timeLazy = 0;
                } else
                    yield return null;

                for (int i = 0; i < data.CountCanTakeResourceItemInInterval; i++)
                {
                    // Queried again each step, since items change state as they are taken.
                    var allResourceAtScene = ObjectCollect.Gets(x => x is People.People && (x as People.People).side == player.Side && (x as People.People).CurrentState.Value == People.People.State.Life);
                    if (allResourceAtScene.Count == 0)
                        break;
                    People.People magicMatter = allResourceAtScene[0] as People.People;
                    // On the first step 0 < 0 is false, so the first item seen is counted but not
                    // taken; after that each step takes one.
                    if (totalCollectedResourceItems < totalCanCollectResourceItems)
                    {
                        magicMatter.Take();
                        totalCollectedResourceItems++;
                    }
                    TotalCanCollectPeople += magicMatter.Amount + magicMatter.ExtAmount;
                    totalCanCollectResourceItems++;
                    // Example: 0.25 * 1 * 0.33 gives 0.0825 s per step.
                    var time = data.IntervalTakeResource * PrecentCollectPeople * 0.33f;
                    timeLazy += time * 2;
                    yield return new WaitForSeconds(time);
                }
            }
        }

        /// <summary>
        /// Writes into the data object itself, so the next step's wait uses it and any other holder
        /// of the same instance sees it.
        /// </summary>
        public void SetIntevalResource(float t)
        {
            data.IntervalTakeResource = t;
        }
    }
}
