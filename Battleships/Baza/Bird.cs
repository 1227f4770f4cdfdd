/*
 * Moves a bird object on its own without outside input. On Start it builds a mover and a rotator
 * over the bird's own transform. It then runs two endless UniRx micro-coroutines: one moves the
 * bird forward every frame, and one picks the next behaviour spell. A whirl spell sets the "Idle"
 * trigger, picks a turn side and runs a third coroutine that rotates every frame until a random
 * wait ends. A straight spell sets the "Wings" trigger and only waits. OnDestroy disposes every
 * subscription that is still alive, which stops the loops.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UniRx;
using TaskManager;

namespace Battleships.Baza
{
	public class Bird : MonoBehaviour
	{
		[System.Serializable]
		public class BirdData
		{
			public float intervalMinRotate;
			public float intervalMaxRotate;
		
			public float intervalMinStraight;
			public float intervalMaxStraight;
		
			public float precentTimeFlyWhirl;
		
			public MovableSystem.MovableSystemData moveData;
			public RotateToSideSystem.RotateSystemData rotateData;
		}
	
		public BirdData data;

		private MovableSystem move;
		private RotateToSideSystem rotate;

		Animator animator;
	
		private System.IDisposable flyStraight;
		private System.IDisposable behaviour;
		private System.IDisposable cancelWhirl;
	
		public void Start()
		{
			animator = GetComponent<Animator>();

			move = new MovableSystem(data.moveData);
			move.MovableObj = gameObject.GetComponent<Transform>();
		
			flyStraight = Observable.FromMicroCoroutine(FlyStraight).Subscribe();
		
			rotate = new RotateToSideSystem(data.rotateData); 
			rotate.RotateObj = gameObject.GetComponent<Transform>(); 
		
			behaviour = Observable.FromMicroCoroutine(Behaviour).Subscribe();
		}
	
		public void OnDestroy()
		{
			flyStraight?.Dispose();
			behaviour?.Dispose();
			cancelWhirl?.Dispose();
		}
	
		public IEnumerator Behaviour()
		{
			while(true)
			{
				// The roll is an integer from 0 to 99, and whirling happens when it exceeds
				// precentTimeFlyWhirl, so a value of 30 picks the whirl branch for rolls 31 to 99
				// and the straight branch for rolls 0 to 30.
				int resultState = UnityEngine.Random.Range(0, 100);
				if(resultState > data.precentTimeFlyWhirl)
				{	
					animator.SetTrigger("Idle");
				
					// The integer roll is 0 or 1, which gives local left or local right
					// (-Vector3.left) as the direction to turn toward.
					rotate.To = UnityEngine.Random.Range(0, 2) > 0 ? Vector3.left : -Vector3.left;
					cancelWhirl = Observable.FromMicroCoroutine(FlyWhirl).Subscribe();
				
					Task.Wait pause = new Task.Wait(UnityEngine.Random.Range(data.intervalMinRotate, data.intervalMaxRotate));
					while(pause.Waiting())
					{
						yield return null;
					}
				
					// The whirl subscription is disposed and cleared before the next spell, so
					// OnDestroy only disposes one that is still running mid-spell.
					cancelWhirl.Dispose();
					cancelWhirl = null;
				}
				else 
				{
					animator.SetTrigger("Wings");
				
					Task.Wait pause = new Task.Wait(UnityEngine.Random.Range(data.intervalMinStraight, data.intervalMaxStraight));
					while(pause.Waiting())
					{
						yield return null;
					}
				}
			
				yield return null;
			}
		}
	
		public IEnumerator FlyStraight()
		{
			while(true)
			{
				move.Movable();
				yield return null;
			}
		}
	
		public IEnumerator FlyWhirl()
		{
			while(true)
			{
				rotate.Rotate();
			
				yield return null;
			}
		}

	}
}
