/*
 * Shows a new-ship reveal panel. Open looks up a sprite in the settings' previews by ship kind,
 * puts it on the preview image and fires the open animation. Close fires the close animation and
 * runs the callback after a fixed delay. Open and Close each replace the event handlers, so only
 * the matching opened or closed string is logged. Ok exposes the confirm button's click event for
 * callers to subscribe to.
 */
using System;
using System.Linq;
using Helpers;
using UISystem;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Battleships.Modes
{
    public class NewShipRender
    {
        private NewShipSettings settings;
        private Animator anim;
        private Timer onDelayClose;

        public NewShipRender(GameObject prefab)
        {
            settings = Form.Create(prefab, "Canvas").GetComponent<NewShipSettings>();
            anim = settings.gameObject.GetComponent<Animator>();
        }

        public Button.ButtonClickedEvent Ok => settings.ok.onClick;

        public void Destroy()
        {
            // Checks both settings and its gameObject, so Destroy does nothing, including the
            // timer cancel, once the object is gone.
            if (settings != null && settings.gameObject != null)
            {
                UnityEngine.Object.Destroy(settings.gameObject);
                onDelayClose?.Cancel();
                onDelayClose = null;
            }
        }

        public void Open(string kindShip)
        {
            settings.events.Clear();
            settings.events.Add((x) =>
            {
                if (x == "opened") Helpers.Logger.Log.ShowScreen("fightnewitem_opened");
            });
            // Matching ignores case, so "Cruiser" finds an entry named "cruiser"; if names repeat,
            // the first entry wins.
            var p = settings.previews.FirstOrDefault(x => x.nameShip.ToLower() == kindShip.ToLower());
            // With no match the sprite is left as it was, no animation plays, and the opened
            // handler set above stays registered.
            if (p == null)
            {
                Debug.LogError("Ship preview dont found  " + kindShip);
                return;
            }

            settings.previewShip.overrideSprite = p.preview;
            anim.SetTrigger("Open");
        }

        public void Close(System.Action onFinish = null)
        {
            settings.events.Clear();
            settings.events.Add((x) =>
            {
                if (x == "closed") Helpers.Logger.Log.ShowScreen("fightnewitem_closed");
            });

            anim.SetTrigger("Close");
            // Every call schedules its own timer with a fixed 3; only the latest one is kept for
            // Destroy to cancel.
            onDelayClose = Timer.In(3, () => { onFinish?.Invoke(); });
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
        /// The default of 50 moves the panel later among its siblings, and later siblings draw on
        /// top in Unity UI.
        /// </summary>
        public void SetSiblingIndex(int index = 50)
        {
            settings.gameObject.GetComponent<RectTransform>().SetSiblingIndex(index);
        }
    }

    public class NewShipSettings : AnimationEventReciever
    {
        [Serializable]
        public class ShipPreview
        {
            public string nameShip;
            public Sprite preview;
        }

        public Button ok;
        public Image previewShip;
        public ShipPreview[] previews;
    }
}
