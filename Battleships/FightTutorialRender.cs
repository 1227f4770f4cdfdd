/*
 * Runs tutorial steps on a form built from a prefab whose FightTutorialRenderSettings lists tip
 * objects already placed in it, each found by key. CreateTip activates the matching object and
 * makes it the current tip. DestroyTip plays that tip's "Close" animation, waits two seconds, then
 * destroys it and calls the given callback. A caller moves to the next step by creating it inside
 * that callback.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UISystem;
using UnityEngine;
using UniRx;
using UnityEngine.UI;
using DG.Tweening.Core.Enums;
using System.Linq;

namespace Battleships
{
    public class FightTutorialRenderSettings:MonoBehaviour
    {
        /// <summary>
        /// Tip objects are looked up by key, and the first match wins when keys repeat.
        /// </summary>
        public List<TutorialTipSettings> tips = new List<TutorialTipSettings>();
    }


    //Отрисовка самих туторов
    public class FightTutorialRender:Battleships.Modes.ITutorialRender
    {
   
        FightTutorialRenderSettings settings;
        public FightTutorialRender(GameObject prefab)
        {
			// The settings component is taken from the object that Form.Create returns for the
			// prefab and the "CanvasUnscale" argument.
			settings = UISystem.Form.Create(prefab, "CanvasUnscale").GetComponent<FightTutorialRenderSettings>();
        }

        public void Destroy()
        {
            if (settings != null)
            {
                GameObject.Destroy(settings.gameObject);
            }
            if (tip != null)
            {
                GameObject.Destroy(tip);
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


        GameObject tip;
        IDisposable dsiposeTip;

        public void CreateTip(string key)
        {
            var findTip = settings.tips.FirstOrDefault(x => x.key == key);
            // An unknown key changes nothing, and the previous tip stays current.
            if (findTip != null)
            {
                findTip.gameObject.SetActive(true);
                tip = findTip.gameObject;
            }
        }

        public void DestroyTip(Action onDestroy)
        {
            if (tip != null)
            {
                Animator anim = tip.GetComponent<Animator>();
                if(anim == null)
                {
                    // A tip without an Animator returns here, and onDestroy is not called.
                    return;
                }
                anim.SetTrigger("Close");
                dsiposeTip = Observable.Timer(TimeSpan.FromSeconds(2)).Subscribe(x =>
                {
                    // Cleared before the callback, so a tip created inside it stays the current one.
                    tip = null;
                    if (onDestroy != null) 
                    { 
                        onDestroy();
                    }

                    if (anim!=null && anim.gameObject!=null)
                    {
                        // This destroys the tip object itself, so its key can't be activated again
                        // later.
                        GameObject.Destroy(anim.gameObject);
                    }
                    if (dsiposeTip != null)
                        dsiposeTip.Dispose();
                });
            }
            else
            {
                // With no current tip the callback runs at once, inside this call.
                if (onDestroy != null)
                {
                    onDestroy();
                }
            }
        }
    }
}
