/*
 * Drives the top resource bar. The constructor creates the prefab under "Canvas", caches its
 * TopMenuRenderSettings, creates the gold and flag effects and hoovers, and connects the
 * test-coin, sound and top-up controls to public callbacks. SetGold and SetFlags count the shown
 * number from the last animated value to the new one over two seconds with DOTween and play the
 * matching effect. With runEffect false they write the text directly. lastAmountGold and
 * lastAmountFlags change only when a tween completes, and they are the start value of the next
 * animation.
 */
using System;
using Battleships.Resources;
using DG.Tweening;
using EffectSystem;
using Helpers;
using UISystem;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Battleships.Modes
{
    public class TopMenuRender
    {        
        TopMenuRenderSettings settings;
        EffectSystem.IEffect eGold;
        EffectSystem.IEffect eFlags;

        int lastAmountGold;
        int lastAmountFlags;

        public Action onGetTestCoin;
        public Action<bool> onSound;
        public Action onTopUpGold;
        public int countTap;
        
        Tween tweenNumGold;
        Tween tweenNumFlag;

        public ResourcesHoower HoowerGold { get; private set; }
        public ResourcesHoower HoowerFlag { get; private set; }

        public TopMenuRender(GameObject prefab)
        {
            settings = Form.Create(prefab, "Canvas").GetComponent<TopMenuRenderSettings>();
            // The bar starts at sibling index 11 in its canvas. UpdateSibling later moves it to 30
            // so it draws above forms added after it.
            settings.GetComponent<RectTransform>().SetSiblingIndex(11);
            eGold = settings.effctUpGold.CreateEffect();
            eFlags = settings.effctUpFlags.CreateEffect();
            // The test coin counts taps through Tap instead of firing a callback on every click.
            settings.testCoin.onClick.AddListener(() => Tap());
            settings.sound.onValueChanged.AddListener((x) => 
            {
                onSound?.Invoke(x);
            });

            settings.topUpGold.onClick.AddListener(() => 
            {
                onTopUpGold?.Invoke();
            });

            HoowerGold = new ResourcesHoower(settings.effctUpGold.gameObject, settings.hoowerData);
            // Items delivered to a hoover are hidden on arrival. A null item is ignored.
            HoowerGold.onHoowered = (d) => d?.Hide();

            HoowerFlag = new ResourcesHoower(settings.effctUpFlags.gameObject, settings.hoowerData);
            HoowerFlag.onHoowered = (d) => d?.Hide();
        }

        /// <summary>
        /// The UI object is destroyed first and the hoovers afterwards. Later calls still see the
        /// destroyed settings reference.
        /// </summary>
        public void Destroy() 
        {
            UnityEngine.Object.Destroy(settings.gameObject);
            HoowerGold?.Destroy();
            HoowerFlag?.Destroy();
        }

        /// <summary>
        /// Any amount at or below zero turns the toggle off. When isOn changes, the Toggle raises
        /// onValueChanged, so onSound is invoked as well.
        /// </summary>
        public void SetSoundVolume(float amount) 
        {
            if(amount <= 0)
                settings.sound.isOn = false;
            else
                settings.sound.isOn = true;
        }

        public void UpdateSibling() 
        {
            settings?.gameObject.GetComponent<RectTransform>().SetSiblingIndex(30);
        }

        /// <summary>
        /// Every seventh tap fires onGetTestCoin and resets the counter. Taps 1 to 6 only count,
        /// and tap 7 fires and sets the counter back to 0. countTap is public, so outside code can
        /// change the progress.
        /// </summary>
        void Tap() 
        {
            countTap++;
            if(countTap >= 7)
            {
                countTap = 0;
                onGetTestCoin?.Invoke();
            }
        }

        public void SetGold(int amount, bool runEffect = true)
        {
            // Returns without doing anything once the form or its gold label is gone.
            if(settings == null || settings.gold == null)
                return;
            if(runEffect)
            {
                // Runs when the tween completes. It stores the target as the next start value and
                // writes the exact final text.
                void neranim() 
                {
                    lastAmountGold = amount;
                    settings.gold.text = amount.ToString();
                }

                // Kill(true) first completes the running tween, which fires its OnComplete. For
                // example, if 50 to 100 is interrupted by SetGold(120), the text jumps to 100,
                // lastAmountGold becomes 100, and the new tween counts from 100 to 120.
                if (tweenNumGold != null && tweenNumGold.IsPlaying())
                    tweenNumGold.Kill(true);

                // The tween reads and writes this captured local, so the stored field only changes
                // on completion.
                int currentAmount = lastAmountGold;
                tweenNumGold = DOTween.To(() => currentAmount, x => 
                {
                    currentAmount = x;
                    settings.gold.text = x.ToString();
                }, amount, 2)
                .OnComplete(() => neranim());
                eGold.Execute();
            }
            else
                settings.gold.text = amount.ToString();
        }

        /// <summary>
        /// Same scheme as SetGold, using the flags label, tweenNumFlag, lastAmountFlags and the
        /// flag effect.
        /// </summary>
        public void SetFlags(int amount, bool runEffect = true)
        {
            if(settings == null || settings.flags == null)
                return;
            if(runEffect)
            {
                void neranim()
                {
                    lastAmountFlags = amount;
                    settings.flags.text = amount.ToString();
                }

                // Completing the previous tween first sets lastAmountFlags to its target before
                // the new count starts.
                if (tweenNumFlag != null && tweenNumFlag.IsPlaying())
                    tweenNumFlag.Kill(true);

                int currentAmount = lastAmountFlags;
                tweenNumFlag = DOTween.To(() => currentAmount, x => 
                {
                    currentAmount = x;
                    settings.flags.text = x.ToString();
                }, amount, 2)
                .OnComplete(() => neranim());
                eFlags.Execute();
            }
            else
                settings.flags.text = amount.ToString();
        }

        public void HideTopUpGold()
        {
            // Hides only the top-up button. The rest of the bar stays visible.
            settings?.topUpGold?.gameObject.SetActive(false);
        }

        public void ShowTopUpGold()
        {
            settings?.topUpGold?.gameObject.SetActive(true);
        }

		public void Show()
		{
			settings?.gameObject.SetActive(true);
		}

		public void Hide()
		{
			settings?.gameObject.SetActive(false);
		}
    }
}
