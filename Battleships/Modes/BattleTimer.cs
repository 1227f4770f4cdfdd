/*
 * Runs a match clock for two bases. Play starts a task that counts down, each frame, the seconds
 * taken from the counter's maxAmount, while BattleTimerRender draws the clock, a one-time
 * 30-second notice and a final 10-second countdown. Once the clock drops below one second, the
 * side with fewer destroyed colonies becomes the leader; if both sides have lost the same number,
 * 30 seconds are added and play goes on. When the time reaches zero, the leader's Side is passed
 * to onPlayerWinForTime. Pause, Unpause and Stop use the task created by Play, so Play must run
 * before them.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;



namespace Battleships.Modes
{
    using Counter = Gamemaker.Misc.Counter;
    using Helpers;
    using Battleships.Baza;
    using DG.Tweening.Core;

    public class BattleTimer
    {
        BattleTimerRender render;
        /// <summary>
        /// Remaining seconds; it is public, so other code can read or change it while the countdown
        /// runs.
        /// </summary>
        public float second;
        TaskManager.Task timer;
        Baza player1;
        Baza player2;
        System.Action<Side> onPlayerWinForTime;

        public BattleTimer(GameObject prefab, Counter.CounterData data, System.Action<Side> onPlayerWinForTime)
        {
            this.onPlayerWinForTime = onPlayerWinForTime;
            second = data.maxAmount;
            render = new BattleTimerRender(prefab);
        }

        public void Destroy()
        {
            timer?.Stop();
            timer = null;
            render?.Destroy();
        }

        public void Play(Baza player1, Baza player2)
        {
            this.player1 = player1;
            this.player2 = player2;
            timer = new TaskManager.Task(Countdown(), true);
        }
        public void Unpause()
        {
            timer.Unpause();
        }
        public void Pause()
        {
            timer.Pause();
        }
        public void Stop()
        {
            timer.Stop();
        }

        private IEnumerator Countdown()
        {
            // Fixed thresholds: timeleft is both the notice moment and the amount added on a tie,
            // and timeCountdown is where the countdown label starts.
            float timeleft = 30;
            float timeCountdown = 10;
            // player1 is reported only if the loop never runs, which happens when maxAmount is
            // zero or less; otherwise the final pass through the below-one-second check always
            // sets a leader, because a tie adds time instead of ending the loop.
            Baza playerLeader = player1;
            while (second > 0)
            {
                yield return null;
                second -= Time.deltaTime;
                render.SetTime(second);
                // The 0.1 s window makes the notice fire on frames just under 30 s; ShowTimeLeft
                // ignores repeat calls while its label is visible.
                if (second < timeleft && second > timeleft - 0.1f)
                {
                    render.ShowTimeLeft((int)timeleft);
                }
                if (second < timeCountdown)
                {
                    render.ShowCountdown((int)second);
                }
                // Checked on every frame below one second. For example, at 0.8 s with 2 destroyed
                // colonies on each side, second becomes 30.8 and "+30" is shown; with 2 against 3,
                // player1 leads and the loop ends once second reaches zero.
                if(second < 1)
                {
                    if (player1.ColonyHealth.CountDestroyed() == player2.ColonyHealth.CountDestroyed())
                    {
                        second += timeleft;
                        render.ShowTimeLeftPlus((int)timeleft);
                    }
                    else
                        playerLeader = player1.ColonyHealth.CountDestroyed() < player2.ColonyHealth.CountDestroyed() ? player1 : player2;
                }
            }
            onPlayerWinForTime?.Invoke(playerLeader.Side);
        }
    }

    public class BattleTimerRender
    {
        UISystem.TextExtended labelTime;
        Text labelCountdown;
        Text labelTimeleft;
        GameObject go;
        Helpers.Timer timerEvent;
        int secLast;
        DG.Tweening.Core.ABSAnimationComponent animTween;

        public BattleTimerRender(GameObject prefab)
        {
            go = UISystem.Form.Create(prefab, "CanvasUnscale").gameObject;
            labelTime = go.GetComponentInChildren<UISystem.TextExtended>();
            labelTimeleft = go.GetComponent<Transform>().FindChild("TimeLeft(Special)").GetComponentInChildren<Text>();
            labelCountdown = go.GetComponent<Transform>().FindChild("CountDown(Special)").GetComponentInChildren<Text>();
            // If any label is missing, the error is logged and the labels keep their prefab state.
            if (labelTime == null || labelTimeleft == null || labelCountdown == null)
            {
                Debug.LogError("Battle timer dont found !");
                return;
            }
            labelTimeleft.gameObject.SetActive(false);
            labelCountdown.gameObject.SetActive(false);
        }
        public void Destroy()
        {
            GameObject.Destroy(this.go);
            timerEvent?.Cancel();
            timerEvent = null;
        }
            
        public void SetTime(float timeSec)
        {
            if (timeSec < 0) return;
            // DateTime is used only to split seconds into minutes and seconds; e.g. 75.4 gives
            // "1:15" and 65 gives "1:05".
            var t = new System.DateTime(1).AddSeconds(timeSec);
            if (t.Minute != 0)
            {
                labelTime.AddValue(string.Format("{0}:{1:00}", t.Minute, t.Second));
            }
            else
            {
                labelTime.AddValue(t.Second.ToString());
            }
        }
        public void ShowTimeLeft(int sec) {

            if (!labelTimeleft.gameObject.activeSelf)
            {
                labelTimeleft.gameObject.SetActive(true);
                labelTimeleft.text = sec.ToString();
                labelTimeleft.gameObject.GetComponent<ABSAnimationComponent>().DORestart();
                timerEvent = Helpers.Timer.In(2, () => labelTimeleft.gameObject.SetActive(false));
            }
        }

        public void ShowTimeLeftPlus(int sec)
        {
            if (!labelTimeleft.gameObject.activeSelf)
            {
                labelTimeleft.gameObject.SetActive(true);
                labelTimeleft.text = "+" + sec.ToString();
                labelTimeleft.gameObject.GetComponent<ABSAnimationComponent>().DORestart();
                timerEvent = Helpers.Timer.In(2, () => labelTimeleft.gameObject.SetActive(false));
            }
        }
        public void ShowCountdown(int sec)
        {
            if (!labelCountdown.gameObject.activeSelf)
            {
                labelCountdown.gameObject.SetActive(true);
                labelCountdown.text = sec.ToString();
                // Hides the label after sec seconds, so a countdown first shown at 9 disappears 9
                // s later, around when the clock reaches zero.
                timerEvent = Helpers.Timer.In(sec, () => {
                    labelCountdown?.gameObject?.SetActive(false);
                });
            }
            else
                labelCountdown.text = sec.ToString();
            // The tween restarts only when the whole-second value changes, so it pulses once per
            // second instead of every frame.
            if (secLast != sec)
            {
                if (animTween == null)
                    animTween = labelCountdown.gameObject.GetComponent<ABSAnimationComponent>();
                animTween.DORestart();
            }
            secLast = sec;
        }
    }
}
