/*
 * Forwards each Animator state callback to a matching protected Action, so subclasses react to
 * state enter, exit, update, move and IK by assigning those delegates. The animator, state info
 * and layer index are not passed on, and an unassigned delegate makes its callback a no-op.
 */
using System;
using UnityEngine;

namespace EffectSystem
{
    public class AnimationEventState : StateMachineBehaviour
    {
        /// <summary>
        /// Each delegate is read when its callback fires, so assigning it later takes effect from
        /// the next callback on.
        /// </summary>
        protected Action onStateEnter;
        protected Action onStateExit;
        protected Action onStateUpdate;
        protected Action onStateMove;
        protected Action onStateIK;

        override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            if (onStateEnter != null)
                onStateEnter();
        }

        override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            if (onStateExit != null)
                onStateExit();
        }

        override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            if (onStateUpdate != null)
                onStateUpdate();
        }

        override public void OnStateMove(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            if (onStateMove != null)
                onStateMove();
        }

        override public void OnStateIK(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            if (onStateIK != null)
                onStateIK();
        }
    }
}
