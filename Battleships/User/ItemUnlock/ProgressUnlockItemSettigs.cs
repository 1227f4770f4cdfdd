/*
 * Inspector bindings for the unlock progress panel. Its inherited events carry the "opened",
 * "done" and "closed" strings that ProgressUnlockItemRender listens for.
 */
using System.Collections.Generic;
using Helpers;
using UISystem;
using UnityEngine;
using UnityEngine.UI;

namespace Battleships.User.ItemUnlock
{
    public class ProgressUnlockItemSettigs : AnimationEventReciever
    {
        public TextExtended counterScore;

        public TextExtended counterFights;

        public List<PreviewBinding> previewsPlace = new List<PreviewBinding>();

        public List<ProgressUnlockItemRender.ItemPreview> images = new List<ProgressUnlockItemRender.ItemPreview>();

        public ProgressBarBinding progressBar;

        public TextExtended nameItem;

        public string nameRootGo;
    }
}
