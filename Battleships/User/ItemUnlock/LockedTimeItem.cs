/*
 * Keeps an item's locked-time countdown and shows it through LockedTimeItemRender. RunTimer either
 * resumes a countdown saved in PlayerPrefs under "TimeLocked" or, when the unlock count has
 * changed, computes a new length with NextTimeLocked. Run starts the Timer coroutine, which saves
 * the current time and seconds left before every two-second wait, so a restart can resume from the
 * last save. When the time is up the key is deleted and the view is set to zero. Unlock switches
 * the open state and redraws the view with the seconds left.
 */
using UnityEngine;
using System;
using Battleships.ServerAPI;

// даные разблокированного предмета и включение таймера блокировки следующего за ним предмета
namespace Battleships.User.ItemUnlock
{
    public class LockedTimeItem
    {

        LockedTimeItemRender render;
        public bool IsUnlock { get; private set; }
        TaskManager.Task timer;
        /// <summary>
        /// Last unlock count a timer was computed for, read from PlayerPrefs with a default of 0;
        /// RunTimer starts no new timer when called with the same count.
        /// </summary>
        int countUnlocksItemFromLastFight;

        /// <summary>
        /// Seconds left in the countdown, which stays 0 until Timer runs.
        /// </summary>
        int timeSpan;

        public class TimeStemp
        {
            public int year;
            public int mounth;
            public int day;
            public int hour;
            public int minute;
            public int sec;

            /// <summary>
            /// Seconds that were left at the moment of the stamp, while the other fields hold that
            /// moment to the second.
            /// </summary>
            public int leftSec;

            public void Write(DateTime dateTime)
            {
                year = dateTime.Year;
                mounth = dateTime.Month;
                day = dateTime.Day;
                hour = dateTime.Hour;
                minute = dateTime.Minute;
                sec = dateTime.Second;
            }


            /// <summary>
            /// Builds a DateTime from the saved fields, and subtracting it from DateTime.Now gives
            /// the seconds passed since the last save.
            /// </summary>
            public DateTime Read()
            {
                return new DateTime(year, mounth, day, hour, minute, sec);
            }
        }

        TimeStemp stemp = new TimeStemp();

        public LockedTimeItem(GameObject lockedObject)
        {
            render = new LockedTimeItemRender(lockedObject);
            countUnlocksItemFromLastFight = PlayerPrefs.GetInt("countUnlocksItemFromLastFight", 0);
            // timeSpan is 0 here, so the item starts in the loading state with its button
            // disabled.
            render.SetLock(timeSpan, false);
        }

        public void Unlock(bool open)
        {
            // Passing the current value again does nothing; otherwise the view is redrawn with the
            // seconds left.
            if (IsUnlock == open) return;
            IsUnlock = open;
            render.SetLock(timeSpan, IsUnlock);

        }


        //Расчет таймера обратного отсчета
        public int NextTimeLocked(int totalWinFights, int countUnlocksItemFromLastFight, bool payer)
		{
			// The wait is a base length set by win tier and unlock count, plus a payer extra. The
			// three tiers (<10, 10–19, 20+) cover every int, and negative counts take the default
			// branch. Example: a payer with 15 wins and 1 unlock gets 180 + 180 = 360 s, and a
			// non-payer with 25 wins and 3 unlocks gets 7200 s.
			int resultSec = 0;
            int buff = 0;
            // Payers get an extra 180 s for 0 or 1 unlocks and 7200 s for more, while for others
            // the extra stays 0.
            if(payer)
            {
                switch (countUnlocksItemFromLastFight)
                {
                    case 0:
                        buff = 180;
                        break;
                    case 1:
                        buff = 180;
                        break;
                    case 2:
                        buff = 7200; //2 часа
                        break;
                    default:
                        buff = 7200;
                        break;
                }
            }
            

            #region default
            if (totalWinFights < 10)
            {
                switch (countUnlocksItemFromLastFight)
                {
                    case 0:
                        resultSec = buff;
                        break;
                    case 1:
                        resultSec = (120 + buff); //2 min, ~ 5min
                        break;
                    case 2:
                        resultSec = (360 + buff); //6 min
                        break;
                    default:
                        resultSec = (360 + buff);
                        break;
                }
            }
			#endregion

			#region------10------
			if (10 <= totalWinFights && totalWinFights < 20)
			{
				switch (countUnlocksItemFromLastFight)
				{
					case 0:
						resultSec = buff;
						break;
					case 1:
						resultSec = (180 + buff);//3 min, ~ 6min
						break;
					case 2:
						resultSec = (360 + buff);//6 min
						break;
					default:
						resultSec = (3600 + buff); //1h
						break;
				}
			}
			#endregion

			#region ------20-----
			if (20 <= totalWinFights)
			{
				switch (countUnlocksItemFromLastFight)
				{
					case 0:
						resultSec = (120 + buff); //2 min
						break;
					case 1:
						resultSec = (180 + buff); //3 min
						break;
					case 2:
						resultSec = (720 + buff); //12 min
						break;
					default:
						resultSec = (7200 + buff); //2 h 
						break;
				}
			}
            #endregion

            return resultSec;
		}

        public void RunTimer(int totalWinFights, int countUnlocksItemFromLastFight, bool payer)
        {
            // A running timer is left alone, and the arguments are ignored.
            if (timer != null && timer.Running)
            {
                return;
            }

            double timerSec = 0;
            if(PlayerPrefs.HasKey("TimeLocked"))
            {
                // A saved countdown resumes with the time passed since its last save taken off,
                // and this branch leaves the stored unlock count unchanged. Example: leftSec 600
                // saved 250 s ago gives 350, and anything past 600 s clamps to 0.
                stemp = JsonUtility.FromJson<TimeStemp>(PlayerPrefs.GetString("TimeLocked"));
                timerSec = stemp.leftSec - (DateTime.Now - stemp.Read()).TotalSeconds;
                timerSec = Mathf.Max(0, (float)timerSec);

            }
            else          
            {
				// Without a saved countdown, an unchanged unlock count starts nothing and leaves
				// the key untouched.
				if (this.countUnlocksItemFromLastFight == countUnlocksItemFromLastFight)
				{
					return;
				}

                if(ABTest.IsTest)
                {
                    // This test group uses the lowest tier and a zero count, giving 180 s for
                    // payers and 0 for others.
                    if(ABTest.KeyTest.Contains("limitAdsVer1_none"))
                    {
                        timerSec = NextTimeLocked(0, 0, payer);
                    }
                    else
                    {
                        timerSec = NextTimeLocked(totalWinFights, countUnlocksItemFromLastFight, payer);
                    }
                }
                else
                {
                    timerSec = NextTimeLocked(totalWinFights, countUnlocksItemFromLastFight, payer);
                }             

                // More than four unlocks replaces any computed length with 7200 s.
                if(countUnlocksItemFromLastFight > 4)
                {
                    timerSec = 7200;
                }

				
                this.countUnlocksItemFromLastFight = countUnlocksItemFromLastFight;
            }

            // Seconds are truncated to an int, so values below 1 reach Run as 0 and Timer ends at
            // once.
            if (timerSec > 0.01f)
            {
                Run((int)timerSec);
            }
            else
            {
                PlayerPrefs.DeleteKey("TimeLocked");
            }
        }


        public void Run(int leftSec)
        {
            // Any earlier timer is stopped first, so only one countdown writes the saved stamp.
            timer?.Stop();
            timer = new TaskManager.Task(Timer(leftSec, 2), true);
        }

        public System.Collections.IEnumerator Timer(int time, float interval)
        {
            timeSpan = time;
            while (timeSpan > 0)
            {
                // The stamp is saved before each wait, so a restart resumes from the last save and
                // subtracts the time passed since then.
                stemp.Write(DateTime.Now);
                stemp.leftSec = timeSpan;
                PlayerPrefs.SetString("TimeLocked", JsonUtility.ToJson(stemp));


                render.SetLock(timeSpan, IsUnlock);
                yield return new WaitForSeconds(interval);
                // Elapsed time is read from the wall clock, not taken as the interval, so a slow
                // frame or a pause is still counted; the stamp drops fractions of a second, so sec
                // can exceed the real wait by under one second. Example: 10 s left and 2.4 s
                // passed gives 8 s, and if more time passed than was left the countdown ends.
                double sec = (DateTime.Now - stemp.Read()).TotalSeconds;
                if (stemp.leftSec >= sec)
                {
                    timeSpan -= (int)sec;
                }
                else
                {
                    timeSpan = 0;
                    break;
                }
            }


            PlayerPrefs.DeleteKey("TimeLocked");
            render.SetLock(0, IsUnlock);
            // Clearing the task lets RunTimer start a new countdown.
            timer = null;
        }

        public void Destroy()
        {
            // Stops the countdown without deleting the saved stamp, then removes the item's button
            // object.
            timer?.Stop();
            timer = null;
            render.Destroy();
        }
    }


}
