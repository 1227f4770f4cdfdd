/*
 * Binds one ship part slot in the UI: rank text and progress, a fill and counter for collected
 * parts, and a setup button. PartSlotRender copies the slot's tag at construction and reports
 * setup clicks with it through onSetupPart. The completePart flag remembers whether the counter
 * was last shown as complete. The text and its first child are swapped only when that state
 * changes.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UISystem;
using Helpers;

namespace Battleships.UpgraderShips
{
    /// <summary>
    /// Settings for detail slot
    /// </summary>
    public class PartShipSlotSettings : MonoBehaviour
    {
        public string tag;

        public TextExtended rank;

        public ProgressBarBinding rankProgress;

        public Image partsFill;

        public TextExtended counterParts;

        public Button setup;
    }

    /// <summary>
    /// Render for detail slot
    /// </summary>
    public class PartSlotRender
    {
        private PartShipSlotSettings settings;
        public TextExtended Rank { get; private set; }
        public ProgressBar2D RankProgress { get; private set; }
        public string Tag { get; private set; }

        public Action<string> onSetupPart;
        public Action onActivateSetupButton;

        /// <summary>
        /// Both properties look up the RectTransform on every read.
        /// </summary>
        public Vector3 Position { get { return settings.gameObject.GetComponent<RectTransform>().position; } }
        public RectTransform Rect { get { return settings.gameObject.GetComponent<RectTransform>(); } }

        private bool completePart = true;


        public PartSlotRender(PartShipSlotSettings settings)
        {
            this.settings = settings;
            Tag = this.settings.tag;
            Rank = settings.rank;
            RankProgress = new ProgressBar2D(settings.rankProgress);
            this.settings.setup.onClick.AddListener(() =>
            {
                onSetupPart?.Invoke(Tag);
            });
        }

        public void SetCostSetupDetail(int amount)
        {
            // The cost goes to the first TextExtended found under the setup button.
            settings.setup.gameObject.GetComponentInChildren<TextExtended>().AddValue(amount.ToString());
        }

        public void SetCounterParts(int slotCountDetails, int slotMaxPartsTheRank)
        {
            // Example: 3 of 5 parts shows "2" and a fill of 0.6. At 5 of 5 the text is cleared,
            // the counter's first child is shown and the text component is disabled.
            if(slotCountDetails >= slotMaxPartsTheRank)
            {
                settings.counterParts.AddValue("");
                settings.counterParts.gameObject.GetComponent<Transform>().GetChild(0).gameObject.SetActive(true);
                settings.counterParts.enabled = false;
                completePart = true;
            }
            else
            {
                // Starts true, so the first below-max call also re-enables the text and hides the
                // child.
                if (completePart)
                {
                    settings.counterParts.enabled = true;
                    settings.counterParts.gameObject.GetComponent<Transform>().GetChild(0).gameObject.SetActive(false);
                    completePart = false;
                }
                settings.counterParts.AddValue((slotMaxPartsTheRank - slotCountDetails).ToString());
            }

            settings.partsFill.fillAmount = (float)slotCountDetails / (float)slotMaxPartsTheRank;
        }  

        public void SetRank(int rank, int maxRank)
        {
            settings.rank.AddValue(rank.ToString());
            RankProgress.SetCurrentLenght((float)rank / (float)maxRank, true);
        }

        /// <summary>
        /// Produces the same display as the complete state but leaves completePart unchanged. A
        /// following below-max SetCounterParts restores the text only if completePart was already
        /// true.
        /// </summary>
        public void HideCounterParts()
        {
            settings.counterParts.AddValue("");
            settings.counterParts.gameObject.GetComponent<Transform>().GetChild(0).gameObject.SetActive(true);
            settings.counterParts.enabled = false;
        }

        public void Show()
        {
            settings.gameObject.SetActive(true);
        }

        public void Hide()
        {
            settings.gameObject.SetActive(false);
        }

        public void HideSetupButton()
        {
            settings.setup.gameObject.SetActive(false);
        }

        public void DeactivateSetupButton()
        {
            settings.setup.interactable = false;
        }

        public void ActivateSetupButton()
        {
            settings.setup.interactable = true;
            // Only activation raises a callback; DeactivateSetupButton does not.
            onActivateSetupButton?.Invoke();
        }
    }
}
