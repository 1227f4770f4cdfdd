/*
 * Drives the end-of-match panel. The constructor builds it from a prefab and keeps its Animator.
 * Open picks one of two capture triggers from the win flag, and Close fires the close trigger and
 * can schedule a callback through Timer.In. String events that arrive through the settings' events
 * list become screen-log entries; Close replaces the open handler with a close handler. Destroy
 * clears those handlers, removes the object and cancels any pending close timer.
 */
using System;
using CommanderData;
using Helpers;
using NavyData;
using UISystem;
using UnityEngine;
using UnityEngine.UI;

namespace Battleships.Modes
{
    /// <summary>
    /// Holds the widgets of one leaderboard row for other code to fill in; MatchOverRender does not
    /// read it.
    /// </summary>
    public class LeaderboardRowSettings : MonoBehaviour
    {
        public TextExtended namePlayer;
        public TextExtended namePlayerChanged;
        public TextExtended deltaPositions;
        public RectTransform oldBoard;
        public TextExtended score;
        public TextExtended position;
        public Button attack;
        public Button changedNickname;

        public Image friendMarker;
    }
    
    public class MatchOverRenderSettings : AnimationEventReciever
    {
        /// <summary>
        /// Seconds passed to Timer.In before Close invokes its onFinish callback.
        /// </summary>
        public float closeDurationSec;
    }

    public class MatchOverRender
    {
        private MatchOverRenderSettings settings;
        private Animator anim;
        /// <summary>
        /// Pending close timer; while it is set, a further Close cannot schedule another callback.
        /// </summary>
        private Timer close = null;

        public MatchOverRender(GameObject prefab)
        {
            settings = Form.Create(prefab, "Canvas").GetComponent<MatchOverRenderSettings>();
            anim = settings.gameObject.GetComponent<Animator>();
            settings.events.Add((x) =>
            {
                if (x == "opened") Helpers.Logger.Log.ShowScreen("matchover_opened");
            });
        }

        public void Destroy()
        {
            settings.events.Clear();
            UnityEngine.Object.Destroy(settings.gameObject);
            close?.Cancel();
            close = null;
        }

        public void Open(bool win)
        {
            if (win)
            {
                anim.SetTrigger("CapturedIslandSide2");
            }
            else
            {
                anim.SetTrigger("CapturedIslandSide1");
            }
        }

        public void Close(System.Action onFinish = null)
        {
            // Clearing first drops the constructor's "opened" handler, so from here on only the
            // closed event is logged.
            settings.events.Clear();
            settings.events.Add((x) =>
            {
                if (x == "closed") Helpers.Logger.Log.ShowScreen("matchover_closed");
            });

            anim.SetTrigger("Close");
            // onFinish is scheduled at most once per instance, because close is only reset by
            // Destroy; a null onFinish schedules nothing, and a repeat Close only re-fires the
            // trigger.
            if (settings != null && close == null && onFinish != null)
                close = Timer.In(settings.closeDurationSec, () =>
                {
                    onFinish?.Invoke();
                });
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
}
