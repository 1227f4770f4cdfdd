/*
 * Spring that pulls a Vector3 value back toward a rest value. Each FixedUpdate call first updates
 * a fade-in cap for forces, then runs Calculate. Calculate adds stiffness times the offset to rest
 * onto velocity, removes a damping fraction, and moves the value. Once velocity drops below
 * MinVelocity the value snaps to rest and onComplete fires. AddForce kicks velocity directly,
 * scaled by the cap that ForceVelocityFadeIn lowers. Velocity length is clamped to MaxVelocity,
 * and each axis of the value to MinState and MaxState.
 */
using System;
using GameData.DomainObjects.StateSettings;
using UnityEngine;

namespace GameData
{
	/// <summary>
	/// Отскок данных, описанных векторами (например - позиция транформа, которую надо вернуть в norm)
	/// </summary>
	public class PointSpring
	{
		protected Vector3 velocity = Vector3.zero;
		protected Vector3 currentValue;
		protected Vector3 restValue;
		protected float Stiffness;
		protected float Damping;
        protected float velocityFadeInEndTime;
        protected float velocityFadeInLength;
        /// <summary>
        /// Fraction of each AddForce that is applied, from 0 to 1; at 1 forces pass unchanged.
        /// </summary>
        protected float velocityFadeInCap = 1f;

	    /// <summary>
	    /// Write-only. It copies stiffness and damping out of the settings and does not keep the
	    /// object.
	    /// </summary>
	    public SpringSettings settings
	    {
	        set
	        {
	            Stiffness = value.stiffness;
	            Damping = value.damping;
	        }
	    }

	    /// <summary>
	    /// Caps velocity length for each step. Nothing scales it by time, so it is per call, not
	    /// per second.
	    /// </summary>
	    public float MaxVelocity = 10000f;
		/// <summary>
		/// Velocity length below which the spring counts as settled; Calculate compares it squared.
		/// </summary>
		public float MinVelocity = 0.0000001f;

		/// <summary>
		/// Bounds for each axis applied in Move, wide by default.
		/// </summary>
		public Vector3 MaxState = new Vector3(10000f, 10000f, 10000f);
		public Vector3 MinState = new Vector3(-10000f, -10000f, -10000f);

		/// <summary>
		/// Invoked only when Calculate settles the spring, not when Reset is called directly.
		/// </summary>
		public Action onComplete;

		public Vector3 CurrentValue
		{
			get
			{
				return this.currentValue;
			}
			set
			{
				this.currentValue = value;
			}
		}

		public Vector3 RestValue
		{
			get
			{
				return this.restValue;
			}
			set
			{
				this.restValue = value;
			}
		}

        /// <summary>
        /// This class is not a MonoBehaviour, so the owner must call this every fixed step.
        /// </summary>
        public void FixedUpdate()
        {
            if (velocityFadeInEndTime > Time.time)
            {
                // The cap rises linearly from 0 to 1. For example, with a length of 2 and 0.5
                // seconds left, cap = 1 - 0.5/2 = 0.75.
                velocityFadeInCap = Mathf.Clamp01(1 - ((velocityFadeInEndTime - Time.time)/velocityFadeInLength));
            }
            else
            {
                velocityFadeInCap = 1f;
            }

            Calculate();
        }

		protected virtual void Calculate()
		{
			// Returns early once at rest; Unity's Vector3 == also treats nearly equal vectors as
			// equal.
			if (this.currentValue == this.restValue)
			{
				return;
			}

			// Example on one axis: rest 0, current 2, stiffness 0.1, damping 0.2. Velocity becomes
			// -0.2, then -0.2 * 0.8 = -0.16, so the value moves to 1.84.
			Vector3 step = this.restValue - this.currentValue;
			this.velocity += step * this.Stiffness;
			this.velocity *= (1f - this.Damping);
			this.velocity = Vector3.ClampMagnitude(this.velocity, this.MaxVelocity);
			// Compares squared lengths to avoid a square root.
			if (Mathf.Abs(this.velocity.sqrMagnitude) > this.MinVelocity * this.MinVelocity)
			{
				this.Move();
				return;
			}

			// Snapping also zeroes velocity, so later calls stop at the equality check and
			// onComplete fires once per settle.
			this.Reset();
		    if (onComplete != null)
		    {
		        onComplete();
		    }
		}

		/// <summary>
		/// Adds an impulse straight to velocity and moves at once, in the same call. During a
		/// fade-in the force is scaled, so a cap of 0.25 turns (0,4,0) into (0,1,0).
		/// </summary>
		public void AddForce(Vector3 force)
		{
		    force *= velocityFadeInCap;
		    
            velocity += force;
            velocity = Vector3.ClampMagnitude(velocity, MaxVelocity);
            Move();
		}

		public void AddForce(float x, float y, float z)
		{
			AddForce(new Vector3(x, y, z));
		}

		protected virtual void Move()
		{
			this.currentValue += this.velocity;
			// The clamp limits the value only. Velocity keeps its size, so it can go on pushing
			// against a bound.
			this.currentValue = new Vector3((float)Mathf.Clamp(this.currentValue.x, this.MinState.x, this.MaxState.x), (float)Mathf.Clamp(this.currentValue.y, this.MinState.y, this.MaxState.y), (float)Mathf.Clamp(this.currentValue.z, this.MinState.z, this.MaxState.z));
		}

		/// <summary>
		/// Snaps to rest and zeroes velocity without invoking onComplete.
		/// </summary>
		public void Reset()
		{
			this.velocity = Vector3.zero;
			this.currentValue = this.restValue;
		}

        /// <summary>
        /// Keeps the current value, so the next Calculate pulls it back toward rest from where it
        /// stands.
        /// </summary>
        public void Stop()
        {
            this.velocity = Vector3.zero;
        }

        /// <summary>
        /// Drops the cap to 0 now, so AddForce is fully suppressed until FixedUpdate raises it.
        /// With seconds of 0 or less, the end time is not later than now, so the next FixedUpdate
        /// sets the cap straight back to 1.
        /// </summary>
        public void ForceVelocityFadeIn(float seconds)
        {
            velocityFadeInLength = seconds;
            velocityFadeInEndTime = Time.time + seconds;
            velocityFadeInCap = 0f;
        }
	}
}
