/*
 * Shows short side tips, using one TutorialTipSettings object as both the holder of a tip prefab
 * and the parent of each tip cloned from it. ShowSideTip first sends the current tip an animator
 * "Next" trigger and destroys it two seconds later. It then clones a fresh tip that shows the text
 * for the given key. Show and Hide switch the whole parent object on or off.
 */
using DG.Tweening;
using System;
using UISystem;
using UnityEngine;
using UniRx;

namespace Battleships
{
    public class FightTipRender
    {
        TutorialTipSettings sideTipSettings;

        public FightTipRender(GameObject sideTipRender)
        {
            // The passed object needs a TutorialTipSettings component; without one the field stays
            // null and Show and Hide throw.
            sideTipSettings = sideTipRender.GetComponent<TutorialTipSettings>();
        }

        public void Destroy()
        {
            if (sideTipSettings != null)
            {
                GameObject.Destroy(sideTipSettings.gameObject);
            }
        }

        GameObject tip;
        IDisposable dsiposeTip;

        public void Show()
        {
            sideTipSettings.gameObject.SetActive(true);

        }

        public void Hide()
        {
            sideTipSettings.gameObject.SetActive(false);

        }

        public void ShowSideTip(string localizeKeyOfTip)
        {
            if(tip != null)
            {
                Animator anim = tip.GetComponent<Animator>();
                if (anim == null)
                {
                    // A current tip without an Animator ends the call here, so no new tip is
                    // cloned either.
                    return;
                }
				
				anim.SetTrigger("Next");
                // The old tip is destroyed on a two-second timer so its "Next" animation can play,
                // while the new tip below is cloned at once, so both exist for that time.
                dsiposeTip = Observable.Timer(TimeSpan.FromSeconds(2)).Subscribe(x =>
                {
                    if (anim != null && anim.gameObject != null)
                    {
						GameObject.Destroy(anim.gameObject);
					}
                    
					if (dsiposeTip != null)
						dsiposeTip.Dispose();
				});
            }
			
			
			// A null or empty key only retires the current tip without showing another.
			if (!string.IsNullOrEmpty(localizeKeyOfTip))
            {
                if (sideTipSettings != null
                && sideTipSettings.gameObject != null)
                {
					// The clone is parented under the settings object, and its text child gets the
					// localization key.
					tip = GameObject.Instantiate<GameObject>(sideTipSettings.tip, sideTipSettings.gameObject.GetComponent<Transform>());
					tip.gameObject.SetActive(true);
					tip.GetComponentInChildren<TextExtended>().AddValue(localizeKeyOfTip, true);
				}
            }
        }

    }
}
