/*
 * Drives the dock of part buttons. It collects every PartRenderSettings under a root, reports
 * clicks as lowercase part tags through onUsePart, and shows or hides buttons by ship kind.
 * AddAndUpdate records the latest count per part and enables or freezes a button from it. Hold and
 * Unhold disable and restore a button, and Unhold consults the stored counts. RenderUsePart
 * animates a copy of a part's icon flying to a slot, one flight at a time.
 */
using CommanderData;
using DG.Tweening;
using Helpers.Logger;
using System;
using System.Collections.Generic;
using System.Linq;
using UISystem;
using UnityEngine;
using UnityEngine.UI;

namespace Battleships.UpgraderShips
{
    public class PartDockRender
    {
        public List<PartRenderSettings> buttons = new List<PartRenderSettings>();

        public Action<string> onUsePart;

        /// <summary>
        /// Latest data per part ID; AddAndUpdate keeps one entry per ID by replacing any earlier
        /// one.
        /// </summary>
        private List<PartShipData> currentCountParts = new List<PartShipData>();

        /// <summary>
        /// True while a fly animation runs; RenderUsePart ignores calls until the move tween
        /// completes.
        /// </summary>
        private bool useflyPart = false;


        public PartDockRender(GameObject rootDock)
        {
            buttons.AddRange(rootDock.GetComponentsInChildren<PartRenderSettings>());

            // onUsePart is invoked without a null check, so it must be assigned before any button
            // is clicked.
            buttons.ForEach(x => x.info.button.onClick.AddListener(() => onUsePart.Invoke(x.info.tag.ToLower())));
        }

        public void Destroy()
        {

        }

        public void UnvisiblePart()
        {
            buttons.ForEach(x => x.info.button.gameObject.SetActive(false));
        }

        public void VisiblePart(string kindShip)
        {
            buttons.ForEach(x => x.info.button.gameObject.SetActive(true));
            // Every button is shown first, then these three tags are switched per kind; buttons
            // with any other tag stay visible. Buttons tagged exactly "explosion", "attack" and
            // "captured" must all exist, because each lookup result is dereferenced directly.
            if (kindShip == "kamikaze")
            {
                buttons.FirstOrDefault(x => x.info.tag == "explosion").info.button.gameObject.SetActive(true);
                buttons.FirstOrDefault(x => x.info.tag == "attack").info.button.gameObject.SetActive(false);
                buttons.FirstOrDefault(x => x.info.tag == "captured").info.button.gameObject.SetActive(false);
            }
            else if(kindShip == "occupier" || kindShip == "remtoksmall")
            {
                buttons.FirstOrDefault(x => x.info.tag == "explosion").info.button.gameObject.SetActive(false);
                buttons.FirstOrDefault(x => x.info.tag == "attack").info.button.gameObject.SetActive(false);
                buttons.FirstOrDefault(x => x.info.tag == "captured").info.button.gameObject.SetActive(true);
            }
            else
            {
                buttons.FirstOrDefault(x => x.info.tag == "explosion").info.button.gameObject.SetActive(false);
                buttons.FirstOrDefault(x => x.info.tag == "attack").info.button.gameObject.SetActive(true);
                buttons.FirstOrDefault(x => x.info.tag == "captured").info.button.gameObject.SetActive(true);
            }

            

        }

        public void RenderUsePart(string partID, PartSlotRender slot)
        {
            if (useflyPart) return;

            var buttonPart = buttons.FirstOrDefault(x => x.info.tag.ToLower() == partID.ToLower());
            useflyPart = true;
            buttonPart.flyPart.gameObject.SetActive(true);

            // Position, size, scale and sprite are copied from the button each time, which also
            // undoes the 0.1 scale left by the previous flight.
            buttonPart.flyPart.position = buttonPart.gameObject.GetComponent<RectTransform>().position;
            buttonPart.flyPart.sizeDelta = buttonPart.gameObject.GetComponent<RectTransform>().sizeDelta;
            buttonPart.flyPart.localScale = buttonPart.gameObject.GetComponent<RectTransform>().localScale;
            buttonPart.flyPart.gameObject.GetComponent<Image>().sprite = buttonPart.GetComponent<Image>().sprite;

            // Move and scale both take 0.5 seconds; only the move's completion hides the copy and
            // releases the lock.
            buttonPart.flyPart.DOMove(slot.Position, 0.5f).OnComplete(() =>
            {
                useflyPart = false;
                buttonPart.flyPart.gameObject.SetActive(false);
            });
            buttonPart.flyPart.DOScale(0.1f, 0.5f);
        }

        public void AddAndUpdate(PartShipData part)
        {
            var renderPartButton = buttons.FirstOrDefault(x => x != null && x.info.tag.ToLower() == part.ID.ToLower());
            // Parts with no matching button (compared case-insensitively) are ignored and not
            // recorded.
            if(renderPartButton == null)
            {
                return;
            }
            var animator = renderPartButton.info.button.gameObject.GetComponent<DG.Tweening.Core.ABSAnimationComponent>();

            currentCountParts.RemoveAll(x => x.ID == part.ID);
            currentCountParts.Add(part);

            if (part.Count > 0)
            {
                renderPartButton.info.button.interactable = true;
                renderPartButton.count.AddValue(part.Count.ToString());
                animator.DOPlay();
            }
            else
            {
                renderPartButton.count.AddValue(part.Count.ToString());
                renderPartButton.info.button.interactable = false;
                // Restart then pause rewinds the button's DOTween animation to its start and holds
                // it there, as Hold also does.
                animator.DORestart();
                animator.DOPause();
            }
        }

        public void Unhold(string idPart)
        {
            // The tag is lowercased but idPart is not, so callers pass lowercase IDs.
            var button = buttons.FirstOrDefault(x => x.info.tag.ToLower() == idPart);
            if(button == null)
            {
                Log.Info("Cont found part " + idPart);
                return;
            }

            var part = currentCountParts.FirstOrDefault(x => x.ID == idPart);
            // A part never passed to AddAndUpdate, or one with a count of zero, stays disabled.
            if (part != null)
            {
                if (part.Count > 0)
                {
                    var animator = button.info.button.gameObject.GetComponent<DG.Tweening.Core.ABSAnimationComponent>();
                    button.info.button.interactable = true;
                    animator.DOPlay();
                }
            }
           
        }

        public void Hold(string idPart)
        {
            var button = buttons.FirstOrDefault(x => x.info.tag.ToLower() == idPart);

            if (button == null)
            {
                Log.Info("Cont found part " + idPart);
                return;
            }

            var animator = button.info.button.gameObject.GetComponent<DG.Tweening.Core.ABSAnimationComponent>();

            button.info.button.interactable = false;
            animator.DORestart();
            animator.DOPause();
        }
    }
}
