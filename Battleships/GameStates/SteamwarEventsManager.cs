/*
 * Static event relay: AddAction sends an action name to onCallEvent, or to onCallEventWithData
 * when data is non-null, and with no handler attached the action is dropped.
 */
using DG.Tweening;
using System;
using Platforms;
using UnityEngine;
using Gamemaker;
using CommanderData;
using UnityEngine.SceneManagement;

namespace GameStates
{
    public class SteamwarEventsManager
    {
        public static Action<string> onCallEvent;
        public static Action<string, object> onCallEventWithData;
        public static void AddAction(string action, object data = null)
        {
            if (data != null)
            {

                if (onCallEventWithData != null)
                { 
                    onCallEventWithData(action, data);
                }
            }
            else
            {
				if (onCallEvent != null)
					onCallEvent(action);
                    
			}

		}

		/// <summary>
		/// A call with only the name binds to this overload rather than to the one with optional
		/// data, with the same result.
		/// </summary>
		public static void AddAction(string action)
		{
			if (onCallEvent != null)
            {
				onCallEvent(action);
            }   
                
		}
	}

}
