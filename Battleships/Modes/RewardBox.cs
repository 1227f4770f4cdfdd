/*
 * Plays out opening a reward box one part at a time. Open shows the wood or metal box, totals the
 * Count of every PartShipData to show how many details remain, and wires the ok button so each
 * press awards the next part; the press after the last part removes the listener and calls
 * onFinish. Awarding starts the take animation and sound, then after 0.2 seconds fills in the
 * name, description, rarity and image from the settings part whose tag matches the part ID. Timers
 * are kept in delayList so Destroy can cancel them. TestRewardBox builds wood and metal boxes for
 * a rank from OnGUI buttons.
 */
using Battleships.Resources;
using CommanderData;
using DG.Tweening;
using Helpers;
using System;
using System.Collections.Generic;
using System.Linq;
using UISystem;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Battleships.Modes
{
    public class TestRewardBox : MonoBehaviour
    {
        public GameObject screen;
        RewardBoxRender s;

        public int rank = 1;

        public void Start()
        {
            s = new RewardBoxRender(screen);
        }

        public void OnGUI()
        {
            if (GUILayout.Button("Wood"))
            {
                var box = new RewardBox((int)RewardBox.BoxType.Wood, rank);
                s.Open(0, box.parts, () => Debug.Log("Finish"));
            }
            if (GUILayout.Button("Metal"))
            {
                var box = new RewardBox((int)RewardBox.BoxType.Metal, rank);
                s.Open(1, box.parts, () => Debug.Log("Finish"));
            }
        }
    }


    public class RewardBoxRenderSettings : AnimationEventReciever
    {
        [Serializable]
        public class PartData
        {
            /// <summary>
            /// Compared with PartShipData.ID to find what to display for an awarded part.
            /// </summary>
            public string tag;
            public string name;
            public string desc;
            public string rares;
            public Sprite prevewImage;
        }

        public TextExtended namePart;
        public TextExtended descPart;
        public TextExtended raresPart;
        public TextExtended countPart;
        public Image previewPart;
        public Button okPart;
        public TextExtended countPartInBox;

        public GameObject metal;
        public GameObject wood;

        public List<PartData> parts = new List<PartData>();
    }

    public class RewardBoxRender
    {
        RewardBoxRenderSettings settings;
        PartShipData currentData;
        /// <summary>
        /// Index of the next part to award; it advances after each ok press that awards a part.
        /// </summary>
        int currentPartNumber = 0;
        /// <summary>
        /// Sum of Count over the parts already awarded; the remaining figure is totalDetails minus
        /// this.
        /// </summary>
        int takeDetails = 0;
        int totalDetails = 0;
        Animator animator;
        int totalPartsInBox;
        List<Timer> delayList = new List<Timer>();
        public RewardBoxRender(GameObject prefab)
        {

            settings = UISystem.Form.Create(prefab, "Canvas").GetComponent<RewardBoxRenderSettings>();

            animator = settings.gameObject.GetComponent<Animator>();
            settings.events.Add(x =>
            {
                if (x == "opened") Helpers.Logger.Log.ShowScreen("newpart_opened");
                if (x == "get") Helpers.Logger.Log.ShowScreen("newpart_show");
            });
        }

        public void Destroy()
        {
            // Cancels pending display updates so they do not run after the panel is removed.
            delayList.ForEach(x => x.Cancel());
            delayList.Clear();
            if (settings != null)
            {
                UnityEngine.Object.Destroy(settings.gameObject);
            }

            Helpers.Logger.Log.ShowScreen("newpart_closed");
            settings.events.Clear();
        }

        public void Open(int typeBox, List<PartShipData> listData, System.Action onFinish)
        {
            // 0 shows the wood box and 1 the metal box; any other value hides both.
            settings.wood.SetActive(typeBox == 0);
            settings.metal.SetActive(typeBox == 1);
            currentPartNumber = 0;
            takeDetails = 0;
            totalPartsInBox = listData.Count;

            totalDetails = 0;
            // Example: parts with counts 3, 2 and 5 give totalDetails 10, so the box first shows
            // 10.
            listData.ForEach(x => totalDetails += x.Count);
            settings.countPartInBox.AddValue((totalDetails - takeDetails).ToString(), false);

            // Clearing first keeps listeners from an earlier Open from firing on the same button.
            settings.okPart.onClick.RemoveAllListeners();
            settings.okPart.onClick.AddListener(() =>
            {
                // With 3 parts, presses one to three award parts 0 to 2, and the fourth press
                // finishes.
                if (listData.Count > currentPartNumber)
                {
                    takeDetails += listData[currentPartNumber].Count;
                    Awarding(typeBox, listData[currentPartNumber]);
                    currentPartNumber++;
                }
                else
                {
                    settings.okPart.onClick.RemoveAllListeners();
                    onFinish?.Invoke();
                }
            });
        }

        void Awarding(int typeBox, PartShipData part)
        {
            if (part == null) return;
            animator.SetTrigger("GetPartFromBox");
            AudioController.Play("takePartShip");


            delayList.Add(Timer.In(0.2f, () =>
            {

                var showData = settings.parts.FirstOrDefault(x => x.tag == part.ID);
                settings.namePart.AddValue(showData.name, true);
                settings.descPart.AddValue(showData.desc, true);
                settings.raresPart.AddValue(showData.rares, true);
                settings.countPart.AddValue(part.Count.ToString(), false);
                settings.previewPart.sprite = showData.prevewImage;
                AudioController.Play("recievePartShip", 1, 0.3f);
                // The ok handler has already advanced currentPartNumber by the time this delayed
                // code runs, so this is zero only after the last part; with 3 parts it happens on
                // the third award.
                if (totalPartsInBox - currentPartNumber == 0)
                {
                    settings.okPart.gameObject.GetComponent<Animator>().SetTrigger(typeBox == 0 ? "EmptyWood" : "EmptyMetal");
                }
            }));

            // Runs at once, before the delayed display update, so the remaining count drops as the
            // animation starts; 10 details with a first part of 3 shows 7.
            settings.countPartInBox.AddValue((totalDetails - takeDetails).ToString(), false);
        }
    }
}
