/*
 * Plain public values that describe one shot, with no behaviour of their own.
 */
using RTS;
using UnityEngine;
using Common.Data.Weapons;

namespace DorriRo.WeaponSystem {
	public class ShotInfo
	{
		public BulletType bulletType;
		
		public float distance;
		public float force;
		public float spread;
		
		public float time;
	}
}
