/*
 * Displays one ship slot whose scale and rank label follow its rank, either at once or through a
 * two-step tween.
 */
using DG.Tweening;
using UnityEngine;

namespace Battleships.UpgraderShips
{
    public class ShipSlotRender
    {
        private ShipSlotSettings settings;
        public Vector3 Position => settings.gameObject.GetComponent<RectTransform>().position;
        public RectTransform Rect => settings.gameObject.GetComponent<RectTransform>();
        public Sprite Sprite => settings.gameObject.GetComponent<UnityEngine.UI.Image>().sprite;

        public int Rank { get; private set; }

        public string Tag => settings.tag;
        private int lastRank = -1;
        
        public ShipSlotRender(ShipSlotSettings settings)
        {
            this.settings = settings;
        }

        public void Show()
        {
            settings.gameObject.SetActive(true);
        }

        public void Hide()
        {
            settings.gameObject.SetActive(false);
        }
        
        /// <summary>
        /// The same rank twice is ignored; lastRank starts at -1, so the first call always applies.
        /// Size is lerped from sizeMin to sizeMax by rank/maxRank, then taken relative to sizeMin.
        /// For example, with sizes 40 and 80, rank 1 of 4 gives size 50 and scale 1.25. Lerp
        /// clamps, so ranks past maxRank stay at sizeMax.
        /// </summary>
        public void SetRank(int rank, int maxRank, bool animate)
        {
            if(lastRank == rank)
                return;
            
            lastRank = rank;
            Rank = rank;
            var sizeNow = Mathf.Lerp(settings.sizeMin, settings.sizeMax, (float)rank/(float)maxRank);
            var scale = sizeNow / settings.sizeMin;
            if (animate)
            {
                // After 0.5 s the slot overshoots to scale + 0.1 over 0.3 s. It then updates the
                // label and settles with a bounce over 0.7 s.
                settings.gameObject.GetComponent<RectTransform>().DOScale(new Vector3(scale + 0.1f, scale + 0.1f), 0.3f)
                    .SetDelay(0.5f)
                    .SetLoops(1)
                    .SetEase(Ease.Linear)
                    .OnComplete(()=>
                    {
                        settings.rank.AddValue(rank.ToString(), false);
                        settings.gameObject.GetComponent<RectTransform>()
                            .DOScale(new Vector3(scale, scale), 0.7f)
                            .SetLoops(1)
                            .SetEase(Ease.OutBounce)
                            .Play();
                    })
                    .Play();
            }
            else
            {
                settings.gameObject.GetComponent<RectTransform>().localScale = new Vector3(scale, scale, scale);
                settings.rank.AddValue(rank.ToString(), false);
            }
        }
    }
}
