/*
 * Shows progress toward unlocking an item after a fight. The constructor instantiates the panel
 * from a prefab and moves it under a named root. Open fills the panel with the pre-fight state,
 * plays "Open" and registers a handler on settings.events. On the "opened" event that handler
 * animates the bar to the new experience and updates the counters. It then calls onOpened
 * directly, or after a "done" event when the item unlocks. Close plays "Close" and calls back on
 * "closed".
 */
using DG.Tweening;
using Helpers;
using System;
using System.Collections.Generic;
using System.Linq;
using UISystem;
using UnityEngine;
using UnityEngine.UI;

namespace Battleships.User.ItemUnlock
{
    public class ProgressUnlockItemRender
    {
        public ProgressUnlockItemSettigs settings;
        public Animator animator;
        public ProgressBar2D progressBar2D;
        private PreviewBinding itemPreview;

        private Action<string> opened;

        public ProgressUnlockItemRender(GameObject prefab, string nameRoot = "RootProgreesItemPanel")
        {
            settings = Form.Create(prefab, "Canvas").GetComponent<ProgressUnlockItemSettigs>();

            // If no object has that name, root is null and SetParent leaves the panel with no
            // parent.
            var root = GameObject.Find(nameRoot)?.GetComponent<RectTransform>();
            var myPosition = settings.GetComponent<RectTransform>();
            myPosition.SetParent(root, false);

            progressBar2D = new ProgressBar2D(settings.progressBar);
            animator = settings.GetComponent<Animator>();
        }

        public void Destroy()
        {
            if (settings != null)
            {
                UnityEngine.Object.Destroy(settings.gameObject);
            }
        }


        public void Open(ItemData oldData, ItemData newData, int fightScore, int previewExp, int currentExp, Action onOpened)
        {
            if (settings == null)
            {
                onOpened?.Invoke();
                return;
            }

            // The bar first jumps, without animation, to the pre-fight fraction of the range from
            // the old to the new unlock score, clamped to 0..1.
            progressBar2D.Reset();

            progressBar2D.SetCurrentLenght(Mathf.Clamp01((float)(previewExp - oldData.unlockScore) / (float)(newData.unlockScore - oldData.unlockScore)), false);

            settings.previewsPlace.ForEach(x => x.image.gameObject.SetActive(false));
            var item = settings.previewsPlace.FirstOrDefault(x => x.idItem == newData.idItem);
            
            // With no matching preview place, Open returns without calling onOpened.
            if (item == null)
            {
                return;
            }

            itemPreview = item;
            item.image.gameObject.SetActive(true);

            var itemSetting = settings.images.FirstOrDefault(x => x.idItem == newData.idItem);
            if (itemSetting == null) return;
            item.image.sprite = itemSetting.sprite;

            settings.nameItem.AddValue(newData.nameItem);

            // Score still needed before this fight, floored at 1 so the fights counter shows at
            // least one fight.
            var counter = newData.unlockScore - currentExp + fightScore;
            // Example: unlockScore 500, old 300, currentExp 420 and fightScore 50 give counter 130
            // and "3" fights. The score shows max(420 - 300 - 50, 0) = 70 of 200.
            if (counter <= 0)
            {
                counter = 1;
            }
            settings.counterFights.AddValue(Mathf.CeilToInt( ( (float)  counter / fightScore)).ToString());
            settings.counterScore.AddValue(Mathf.Max( Mathf.CeilToInt( currentExp - oldData.unlockScore - fightScore ), 0).ToString(),
                Mathf.CeilToInt( newData.unlockScore - oldData.unlockScore).ToString());

            animator.SetTrigger("Open");


            // Stored in a field so the handler can remove itself after the "opened" event.
            opened = (s) =>
            {
                if (settings == null)
                {
                    onOpened?.Invoke();
                    return;
                }

                if (s == "opened")
                {
                    progressBar2D.SetCurrentLenght((float)(currentExp - oldData.unlockScore) / (float)(newData.unlockScore - oldData.unlockScore), true, 1.5f, () =>
                    {
                        if (settings == null)
                        {
                            onOpened?.Invoke();
                            return;
                        }

                        // Strictly greater experience, such as 520 over 500, waits for the "done"
                        // event; exactly 500 calls onOpened at once.
                        if (newData.unlockScore < currentExp)
                        {
                            animator.SetTrigger("Done");
                            settings.events.Add(e =>
                            {
                                if (e == "done")
                                {
                                    onOpened?.Invoke();
                                }
                            });
                        }
                        else
                        {
                            onOpened?.Invoke();
                        }
                    });

                    // Post-fight values for the same example: counter2 is 80, giving "2" fights,
                    // and the score becomes 120 of 200. Meanwhile the bar animates to 0.6 over 1.5
                    // seconds.
                    var counter2 = newData.unlockScore - currentExp;
                    if (counter2 <= 0)
                    {
                        counter2 = 1;
                    }
                    settings.counterFights.AddValue(Mathf.CeilToInt((float)counter2 / fightScore).ToString());
                    settings.counterScore.AddValue((currentExp - oldData.unlockScore).ToString(), (newData.unlockScore - oldData.unlockScore).ToString());


                    if(opened != null)settings.events.Remove(opened);
                }
            };

            settings.events.Add(opened);
        }

        public void Close(Action onClosed)
        {
            // With no animator or settings, the callback runs at once instead of waiting for an
            // event.
            if(animator == null)
            {
                onClosed?.Invoke();
                return;
            }

            if (settings == null)
            {
                onClosed?.Invoke();
                return;
            }

            animator.SetTrigger("Close");
            settings.events.Add((s) =>
            {
                if (s == "closed")
                {
                    // Hides the preview chosen by the last Open that found one.
                    itemPreview?.image.gameObject.SetActive(false);
                    onClosed?.Invoke();
                }
            });
        }

        /// <summary>
        /// Per-item data; unlockScore is the experience threshold that Open compares against.
        /// </summary>
        public class ItemData
        {
            public string idItem;
            public string nameItem;
            public int unlockScore;
        }

        /// <summary>
        /// Serializable entry mapping an item ID to its sprite for the images list.
        /// </summary>
        [Serializable]
        public class ItemPreview
        {
            public string idItem;
            public Sprite sprite;
        }
            
    }
}
