// Stand-in for UniRx.Triggers.ObservableStateMachineTrigger: an animator state behaviour that publishes its state exits.
using System;
using System.Reactive.Subjects;
using UnityEngine;

namespace UniRx.Triggers
{
	public class ObservableStateMachineTrigger : StateMachineBehaviour
	{
		public class OnStateInfo
		{
			public Animator Animator { get; private set; }
			public AnimatorStateInfo StateInfo { get; private set; }
			public int LayerIndex { get; private set; }

			public OnStateInfo(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
			{
				Animator = animator;
				StateInfo = stateInfo;
				LayerIndex = layerIndex;
			}
		}

		Subject<OnStateInfo> onStateExit;

		public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
			onStateExit?.OnNext(new OnStateInfo(animator, stateInfo, layerIndex));
		}

		public IObservable<OnStateInfo> OnStateExitAsObservable() { return onStateExit ?? (onStateExit = new Subject<OnStateInfo>()); }
	}
}
