/*
 * Concrete third-person weapon avatar that passes everything to WeaponAvatar and adds no behaviour
 * of its own.
 */
using Helpers;
using RTS;
using UnityEngine;
using Common.Data.Weapons;
using GameData.DomainObjects.WeaponSystem;

namespace DorriRo.WeaponSystem
{
	public class TPSWeaponAvatar : WeaponAvatar
	{
		public TPSWeaponAvatar(TPSWeaponAvatarSettings settings, WeaponSoundSettings soundSettings, GameObject modelInstance, WeaponKind kind)
			:base(settings, soundSettings, modelInstance, kind)
		{
		}
	}
}
