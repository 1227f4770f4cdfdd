/*
 * Creates the end-of-battle results screen from a prefab under the Canvas and drives it through
 * its Animator. Open fills the result caption, winner name, position and positions gained, then
 * triggers the opening animation; Close swaps the animation-event listener, triggers closing and
 * calls onFinish after closeDurationSec through a timer. Animation events named opened and closed
 * are logged as screen views. Destroy clears listeners, removes the screen and cancels any pending
 * close timer.
 */
using Helpers.Logger;
using System;
using UISystem;
using UnityEngine;

namespace Battleships.Modes
{
    public class VictoryRender
    {
        private VictoryRenderSettings settings;
        private Animator anim;
        /// <summary>
        /// Non-null while a Close callback is pending, so repeated Close calls do not schedule a
        /// second callback.
        /// </summary>
        private Helpers.Timer close = null;

        public VictoryRender(GameObject prefab)
        {
            settings = Form.Create(prefab, "Canvas").GetComponent<VictoryRenderSettings>();
            anim = settings.gameObject.GetComponent<Animator>();

            settings.events.Add((x) =>
            {
                if (x == "opened")
                {
                    Log.ShowScreen("totalsfight_opened");
                }
            });
        }

        public UnityEngine.UI.Button.ButtonClickedEvent Ok
        {
            get
            {
                return settings.ok.onClick;
            }
        }

        public void Destroy()
        {
            settings.events.Clear();
            MonoBehaviour.Destroy(settings.gameObject);
            close?.Cancel();
            close = null;
        }

        public void Open(bool win, int upPos, string name, int pos)
        {
            if (win)
            {
                settings.captionResultBattle.AddValue("Victory");
            }
            else
            {
                settings.captionResultBattle.AddValue("Fail");

            }
            settings.captionResultBattle.Localize();
            settings.namePlayerWon.AddValue(name);
            settings.position.AddValue(pos.ToString());
            anim.SetTrigger("Open");
            settings.positionsUp.AddValue(upPos.ToString());
            // The gained-positions text is hidden when upPos is zero or negative, e.g. upPos 0
            // hides it.
            if (!(upPos > 0))
            {
                settings.positionsUp.gameObject.SetActive(false);
            }
        }

        public void Close(Action onFinish = null)
        {
            // Clearing drops the opened listener so only the closed event is logged from here on.
            settings.events.Clear();
            settings.events.Add((x) =>
            {
                if (x == "closed")
                {
                    Log.ShowScreen("totalsfight_closed");
                }
            });
            anim.SetTrigger("Close");
            if (settings != null && close == null && onFinish != null)
            {
                close = Helpers.Timer.In(settings.closeDurationSec, () =>
                {
                    close = null;
                    onFinish?.Invoke();
                });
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
    }

    public class VictoryRenderSettings : Helpers.AnimationEventReciever
    {
        public UISystem.TextExtended positionsUp;
        public UISystem.TextExtended position;
        public UISystem.TextExtended namePlayerWon;
        public UnityEngine.UI.Button ok;
        public UISystem.TextExtended captionResultBattle;
        /// <summary>
        /// Delay in seconds, default 2, before Close invokes onFinish.
        /// </summary>
        public float closeDurationSec = 2;
    }
}
