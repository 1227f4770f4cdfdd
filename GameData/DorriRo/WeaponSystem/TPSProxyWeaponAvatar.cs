/*
 * Third-person avatar variant that, after the base constructor builds the effects, moves the
 * muzzle flash, shell and muzzle smoke from the CutOutHideOnZoom layer to Default; the shell smoke
 * keeps whatever layer the base left it on.
 */
using Helpers;
using RTS;
using UnityEngine;
using Common.Data.Weapons;
using GameData.DomainObjects.WeaponSystem;

namespace DorriRo.WeaponSystem
{
	public class TPSProxyWeaponAvatar : TPSWeaponAvatar
	{
		public TPSProxyWeaponAvatar(TPSWeaponAvatarSettings settings, WeaponSoundSettings soundSettings, GameObject modelInstance, WeaponKind kind)
			:base(settings, soundSettings, modelInstance, kind)
		{
			//proxy
			if(muzzleFlash != null)
				muzzleFlash.SetLayer((int)GameData.DomainObjects.MaskLayerType.Default);

			if(shell != null)
				shell.SetLayer((int)GameData.DomainObjects.MaskLayerType.Default);
			if(muzzleSmoke != null)
				muzzleSmoke.SetLayer((int)GameData.DomainObjects.MaskLayerType.Default);
		}
	}
}
