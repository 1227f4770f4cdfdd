/*
 * Point spring for Euler angles in degrees. Before the usual stiffness and damping update, it
 * wraps the offset to rest so the value turns the shorter way around the circle. The fade-in and
 * force handling are inherited unchanged.
 */
using UnityEngine;

namespace GameData
{
	public class RotationSpring : PointSpring
	{
	    protected override void Calculate()
		{
            if (currentValue == restValue) {
                // no calculation to be done, we are at rest value already
                return;
            }

            Vector3 step = restValue - currentValue;

            // close circle - axis
            if (step.x > 360f) { step.x = step.x % 360f; }
            // Only positive offsets above 360 are reduced here. Negative offsets keep their sign
            // and are handled by the gap checks below.
            if (step.y > 360f) { step.y = step.y % 360f; }
            if (step.z > 360f) { step.z = step.z % 360f; }

            // go the shorter way: overstep
            var gap = step.x > 0 ? step.x : -step.x;
            // Example: rest 350 and current 10 give a step of 340. The gap exceeds 180, so the
            // step becomes -(360 - 340) = -20 and the value turns 20 degrees down through 0. At
            // current -10 the step is exactly 360, which wraps to 0. The final Reset then writes
            // 350 itself.
            if (gap > 180) {
                step.x = step.x > 0 ? -(360 - gap) : (360 - gap);
            }
            gap = step.y > 0 ? step.y : -step.y;
            if (gap > 180) {
                step.y = step.y > 0 ? -(360 - gap) : (360 - gap);
            }
            gap = step.z > 0 ? step.z : -step.z;
            if (gap > 180) {
                step.z = step.z > 0 ? -(360 - gap) : (360 - gap);
            }

            // now calculate velocity, damping and everything like usual
            velocity += step * Stiffness;
            // From here the update matches PointSpring.Calculate, including the snap to rest and
            // the call to onComplete.
            velocity *= (1 - Damping);
            velocity = Vector3.ClampMagnitude(velocity, MaxVelocity);

            if(Mathf.Abs(velocity.sqrMagnitude) > MinVelocity * MinVelocity) {
                Move();
            }
            else {
                Reset();

                if (onComplete != null)
                {
                    onComplete();
                }
            }
		}
	}
}
