/*
 * Draws a player's people counter. It keeps only the progress bar, icon and hover point of the
 * player's own side and hides the other side's bar and icon. Every new current value updates the
 * bar and the side's amount text. It also plays one of two prebuilt punch-scale tweens on the
 * icon, picked by comparing the value with the previous one. SetMax updates the bar's maximum and
 * the max text in the same way.
 */
namespace Battleships.Players
{
    using DG.Tweening;
    using UISystem;
    using UniRx;
    using UnityEngine;
    using UnityEngine.UI;

    public class PeopleCounterRender
    {
        private PeopleCounterRenderSettings settings;
        public ProgressBar progressBar;
        private GameObject model;
        private Modes.Side side;
        public Transform Transform { get; private set; }
        public RectTransform HoowerWorldPoint { get; private set; }
        private Transform icon;
        private Tween iconTweenDecrease, iconTweenIncrease;
        private float lastAmount;

        public PeopleCounterRender(GameObject model, Modes.Side side)
        {
            this.model = model;
            this.side = side;

            settings = model.GetComponent<PeopleCounterRenderSettings>();

            // Only the first and second sides are handled. Each branch hides the opposite side's
            // bar parent and icon.
            if (side == Modes.Side.First)
            {
                settings.progressBarSide2.GetComponent<Transform>().parent.gameObject.SetActive(false);
                progressBar = new ProgressBar(settings.progressBarSide1);
                icon = settings.progressBarSide1.GetComponent<Transform>().parent.FindChild("IconSide1");
                settings.progressBarSide2.GetComponent<Transform>().parent.FindChild("IconSide2").gameObject.SetActive(false);
                HoowerWorldPoint = settings.pointHoowerPeopleSide1;
            }

            if (side == Modes.Side.Second)
            {
                settings.progressBarSide1.GetComponent<Transform>().parent.gameObject.SetActive(false);
                progressBar = new ProgressBar(settings.progressBarSide2);
                icon = settings.progressBarSide2.GetComponent<Transform>().parent.FindChild("IconSide2");
                settings.progressBarSide1.GetComponent<Transform>().parent.FindChild("IconSide1").gameObject.SetActive(false);
                HoowerWorldPoint = settings.pointHoowerPeopleSide2;
            }

            // Both tweens are built paused with auto-kill off. They therefore survive after
            // playing and can be restarted on every change.
            iconTweenIncrease = icon.DOPunchScale(new Vector3(0.2f, 0.2f, 0.2f), 0.3f, 1, 0.1f).SetLoops(1).SetAutoKill(false).Pause();
            iconTweenDecrease = icon.DOPunchScale(new Vector3(-0.15f, -0.15f, -0.15f), 0.3f, 1, 0.1f).SetLoops(1).SetAutoKill(false).Pause();

            Transform = settings.GetComponent<Transform>();
        }

        public void Destroy()
        {
            progressBar?.Destroy();
            progressBar = null;

            if (model != null)
            {
                GameObject.Destroy(model);
            }
        }

        public void SetCurrent(int amount)
        {
            if (progressBar == null) return;
            progressBar.SetCurrentLenght(amount);

            // lastAmount starts at 0, so the first positive value grows the icon. Going 5 to 7
            // grows it; 7 to 7 or 7 to 4 shrinks it.
            if (lastAmount < amount)
            {
                iconTweenIncrease.Restart(true);
                iconTweenIncrease.Play();
            }
            else
            {
                iconTweenDecrease.Restart(true);
                iconTweenDecrease.Play();
            }

            if (side == Modes.Side.First)
            {
                // The string is passed with false as the second argument. The text objects are
                // null-checked per side.
                settings.currentAmountSide1?.AddValue(amount.ToString(), false);
            }
            else
            {
                settings.currentAmountSide2?.AddValue(amount.ToString(), false);
            }

            // Kept for the next SetCurrent comparison only.
            lastAmount = amount;
        }

        /// <summary>
        /// Unlike SetCurrent, this plays no tween and does not touch lastAmount.
        /// </summary>
        public void SetMax(int amount)
        {
            if (progressBar == null) return;
            progressBar.SetMaxLenght(amount);

            if (side == Modes.Side.First)
            {
                settings.maxAmountSide1?.AddValue(amount.ToString(), false);
            }
            else
            {
                settings.maxAmountSide2?.AddValue(amount.ToString(), false);
            }
        }

        public void Show()
        {
            model?.SetActive(true);
        }

        public void Hide()
        {
            if (model != null)
            {
                model?.SetActive(false);
            }
        }
    }
}
