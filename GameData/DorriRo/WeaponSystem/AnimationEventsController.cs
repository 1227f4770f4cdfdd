/*
 * Fires subscriber callbacks when a legacy Animation clip passes a key time set in the settings.
 * Subscribe binds a delegate to a configured event, keyed by clip and function name. Update,
 * called each frame, checks every bound event against the clip's current playback time and fires
 * it once per pass over the key time.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using GameData.DomainObjects.WeaponSystem;

namespace DorriRo.WeaponSystem
{
	public class AnimationEventsController
	{
		AnimationEventSettings settings;
		/// <summary>
		/// Holds one entry per clip and function name pair; entries are created only through
		/// Subscribe.
		/// </summary>
		List<AnimationEventData> events = new List<AnimationEventData>();
		Animation animation;
		
		class AnimationEventData
		{
			public CustomAnimationEvent customAnimationEvent;
			/// <summary>
			/// Set after firing and cleared when playback goes back before the key time, so each
			/// pass fires only once.
			/// </summary>
			public bool called = false;
			public Action action;
		}
		
		public AnimationEventsController(AnimationEventSettings settings, Animation animation)
		{
			this.settings = settings;
			this.animation = animation;
		}
		
		public void Subscribe(AnimationClip animClip, string functionName , Action action)
		{
			foreach(var data in events)
			{
				if(data.customAnimationEvent.animationClip == animClip && data.customAnimationEvent.functionName == functionName)
				{
					// Delegate equality compares target and method, so adding the same handler
					// twice keeps a single copy.
					foreach(var dataActions in data.action.GetInvocationList())
					{
						if(dataActions == action)
						{
							return;
						}
					}
					data.action += action;
					return;
				}
			}
			
			// If the settings list no matching event, nothing is stored and the handler is never
			// invoked.
			foreach(var animEvent in settings.animationEvents)
			{
				if(animEvent.animationClip == animClip && animEvent.functionName == functionName)
				{
					var data = new AnimationEventData();
					data.customAnimationEvent = animEvent;
					data.action += action;
					events.Add(data);
					return;
				}
			}
		}
		
		public void Unsubscribe(AnimationClip animClip, string functionName , Action action)
		{
			
		}

		public void Update()
		{
			foreach(var data in events)
			{
				AnimationState animState
					= animation[data.customAnimationEvent.animationClip.name];
				// Clips that are not playing are skipped, and their called flag keeps its value.
				if(animation.IsPlaying(data.customAnimationEvent.animationClip.name))
				{
					if(data.called)
					{
						// Example with keyTime 0.3: time 0.35 fires, 0.5 does not, a restart to
						// 0.05 re-arms, and reaching 0.3 again fires once more.
						if(animState.time < data.customAnimationEvent.keyTime ||
						   animState.time == 0f)
						{
							data.called = false;
						}
					}
					if(!data.called && animState.time >= data.customAnimationEvent.keyTime)
					{
						data.called = true;
						if(data.action != null)
						{
							data.action();
						}
					}
				}
			}
		}
	}
}
