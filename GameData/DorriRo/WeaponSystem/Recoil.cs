/*
 * Accumulates a per-shot recoil angle offset, clamps it to a maximum on each axis, and reports how
 * far the last shot actually moved it.
 */
using RTS;
using UnityEngine;
using GameData.DomainObjects.WeaponSystem;

namespace DorriRo.WeaponSystem {
	public class Recoil
	{
		private RecoilSettings settings;
		
		Vector2 currentOffset;
		Vector2 currentDelta;
		
		public Recoil()
		{
			
		}

		public RecoilSettings Settings
		{
			set{settings = value;}
		}
		
		public Vector2 CurrentAngleOffset
		{
			set{currentOffset = value;}
			get{return currentOffset;}
		}
		
		public Vector2 CurrentAngleDelta
		{
			get{return currentDelta;}
		}

		public void AddRecoilPerShot()
		{
			if(settings == null)return;
			
			var recoilVector2 = currentOffset;
			currentOffset += settings.addRecoilPerShot;
			
			currentOffset.x = Mathf.Clamp(currentOffset.x, -settings.maxRecoil.x, settings.maxRecoil.x);
			currentOffset.y = Mathf.Clamp(currentOffset.y, -settings.maxRecoil.y, settings.maxRecoil.y);
			
			// Delta is measured after clamping, e.g. max (5,3), offset (4,2.5), add (2,1): the sum
			// (6,3.5) clamps to (5,3), so delta is (1,0.5).
			currentDelta = currentOffset - recoilVector2;
		}
		
		public void Reset()
		{
			currentOffset.Set(0, 0);
		}
		
		public void Update()
		{

		}
	}
}
