/*
 * Drives one tip panel: it fills the panel from a TipData, slides it in from a hidden anchor and
 * wires its buttons to caller callbacks. OpenInfo shows only the next button and OpenTask only
 * skip and use, and both end in Open. Close reverses the tween and disposes the button
 * subscriptions. IsOpen stays true until the closing move finishes, and that flag is what
 * TutorialForm.DrawTips polls.
 */
using Helpers.Logger;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using DG.Tweening;
using UISystem;

namespace TutorialShip.UI
{
    /// <summary>
    /// Окно подсказки на каком-либо игровом моменте
    /// </summary>
    public class TipsNote
    {
        private RectTransform transform;
        /// <summary>
        /// Collects the button subscriptions from each open call so Close can dispose them
        /// together.
        /// </summary>
        private List<System.IDisposable> subscriptions = new List<System.IDisposable>();

        public bool IsOpen { get; private set; }
        public TipsNoteSettings Binding { get; private set; }

        public TipsNote(TipsNoteSettings binding)
        {
            Binding = binding;
            transform = binding.gameObject.GetComponent<RectTransform>();
        }

        public void OpenInfo(TipData tipData, System.Action next)
        {
            // Each callback also logs the action with the tip's unlocalized description key.
            var sub = Binding.next.onClick.AsObservable().Subscribe(_ =>
            {
                next();
                Log.AddAction("Tip","Next",tipData.description);
            });
            subscriptions.Add(sub);

            Binding.next.gameObject.SetActive(true);
            Binding.skip.gameObject.SetActive(false);
            Binding.use.gameObject.SetActive(false);
            Open(tipData);
        }

        public void OpenTask(TipData tipData, System.Action skip, System.Action use)
        {
            var sub = Binding.skip.onClick.AsObservable().Subscribe(_ =>
            {
                skip();
                Log.AddAction("Tip", "Skip", tipData.description);
            });
            subscriptions.Add(sub);

            sub = Binding.use.onClick.AsObservable().Subscribe(_ =>
            {
                use();
                Log.AddAction("Tip", "Use", tipData.description);
            });
            subscriptions.Add(sub);

            Binding.next.gameObject.SetActive(false);
            Binding.skip.gameObject.SetActive(true);
            Binding.use.gameObject.SetActive(true);
            Open(tipData);           
        }

        public void Open(TipData tipData)
        {
            Binding.description.text = string.Format(Localization.instance.Get(tipData.description));
            Binding.imageQuest.sprite = tipData.image;
            Show();

            // Left top is the default target; only LeftDownAngle and Center pick another anchor,
            // so any other PlaceScreen value also lands at left top.
            var right = Binding.positionShowLeftTopAngle.position;
            if (tipData.pointDraw == PlaceScreen.LeftDownAngle)
            {
                right = Binding.positionShowLeftDownAngle.position;
            }
            else if (tipData.pointDraw == PlaceScreen.Center)
            {
                right = Binding.positionShowCenter.position;
            }

            // The panel starts at positionHide at zero scale and reaches the target at full scale
            // over one second.
            var move = transform.DOMove(right, 1f).ChangeStartValue(Binding.positionHide.position);
            transform.DOScale(1f, 1f).ChangeStartValue(Vector3.zero);
            move.Play();
        }

        public void Close()
        {
            var move = transform.DOMove(Binding.positionHide.position, 1f);
            transform.DOScale(0, 1f);
            // Hide runs only when the move completes, so IsOpen goes false about one second after
            // Close is called.
            move.OnComplete(Hide).Play();

            subscriptions.ForEach(x => x.Dispose());
        }

        public void Show()
        {
            IsOpen = true;
            Binding.gameObject.SetActive(true);
        }

        public void Hide()
        {
            IsOpen = false;
            Binding.gameObject.SetActive(false);
        }
    }
}
