/*
 * Owns one weapon per WeaponSlot, indexed by the slot's integer value, and routes actions and
 * state flags to the current one. Switching happens in two steps. SelectWeapon deactivates the
 * current weapon and records the target. Update swaps slots only once the old weapon reports
 * IsDeactivated, then raises onWeaponSlotChanged and activates the new weapon.
 * SynchronizeWeaponState bypasses this sequence and sets the slot and ammo counts directly.
 */
using System;
using UnityEngine;
using Common.Data.Characters;
using Common.Data.Weapons;
using Common.Data.Items;
using GameData.DomainObjects;
using GameData.DomainObjects.Items;
using GameData.DomainObjects.WeaponSystem;
using MainPlayerData.Characters;

namespace DorriRo.WeaponSystem
{
    public class WeaponsManager : IWeaponManager
    {
        public WeaponSlot NextSelectedSlot { get => nextSelectedSlot; }
        public WeaponSlot CurrentSlot { get => currentSlot; }
        /// <summary>
        /// This is null when the current slot holds no weapon.
        /// </summary>
        public IWeapon CurrentWeapon { get => weapons[(int) currentSlot]; }

        public bool IsWeaponSelection => nextSelectedSlot != currentSlot;
        public IWeapon[] Weapons => weapons;

        /// <summary>
        /// It starts as an empty delegate, so invoking it needs no null check.
        /// </summary>
        public Action<WeaponSlot> onWeaponSlotChanged = slot => {};
        
        private WeaponSlot currentSlot;
        private WeaponSlot nextSelectedSlot;
        /// <summary>
        /// This records the slot left at the last completed switch and is used by SelectPrevious.
        /// Before any switch it holds the enum's default value.
        /// </summary>
        private WeaponSlot previousSlot;
        private bool reactivateCurrent;

        private WeaponModifierFactory modifierFactory = new WeaponModifierFactory();
        
        private IWeaponShooter shooter;

        /// <summary>
        /// The array is sized by the number of WeaponSlot values, so indexing by (int)slot requires
        /// those values to run from zero without gaps.
        /// </summary>
        private Weapon[] weapons = new Weapon[Enum.GetValues(typeof(WeaponSlot)).Length];
        
        public WeaponsManager(IWeaponShooter shooter)
        {
            this.shooter = shooter;
        }
        
        /// <summary>
        /// Slots without a mapping fall back to Weapon1. GetWeaponSlot below mirrors this mapping,
        /// falling back to Primary.
        /// </summary>
        public static EquipmentSlotType GetEquipmentSlot(WeaponSlot weaponSlot)
        {
            var equipmentSlot = EquipmentSlotType.Weapon1;
            
            if (weaponSlot == WeaponSlot.Primary)
            {
                equipmentSlot = EquipmentSlotType.Weapon1;
            }
            else if (weaponSlot == WeaponSlot.Secondary)
            {
                equipmentSlot = EquipmentSlotType.Weapon2;
            }
            else if (weaponSlot == WeaponSlot.Melee)
            {
                equipmentSlot = EquipmentSlotType.Weapon3;
            }

            return equipmentSlot;
        }
        
        public static WeaponSlot GetWeaponSlot(EquipmentSlotType equipmentSlot)
        {
            var weaponSlot = WeaponSlot.Primary;
            
            if (equipmentSlot == EquipmentSlotType.Weapon1)
            {
                weaponSlot = WeaponSlot.Primary;
            }
            else if (equipmentSlot == EquipmentSlotType.Weapon2)
            {
                weaponSlot = WeaponSlot.Secondary;
            }
            else if (equipmentSlot == EquipmentSlotType.Weapon3)
            {
                weaponSlot = WeaponSlot.Melee;
            }

            return weaponSlot;
        }
        
        public IWeapon AddWeapon(WeaponContent weaponContent, 
                                 WeaponAttachmentContent[] attachmentsContent,
                                 global::WeaponSystem.Shoots.IBulletsPoolRenderObject bulletsPool)
        {
            // в слоте уже есть оружие
            if (weapons[(int) weaponContent.Data.weaponSlot] != null)
            {
                // The old weapon is destroyed, not kept.
                RemoveWeapon(weaponContent.Data.weaponSlot);
            }
            
            WeaponAdditionData additionData = new WeaponAdditionData();
            
            // Every modifier of every attachment writes into the same additionData. This must
            // finish before CreateWeapon, because GunWeapon reads the bonuses in its constructor
            // to fill the clip and reserve.
            for (var i = 0; i < attachmentsContent.Length; i++)
            {
                for (var j = 0; j < attachmentsContent[i].ModifiersData.Length; j++)
                {
                    modifierFactory.CreateModifier(attachmentsContent[i].ModifiersData[j], additionData);
                }
            }

            var weapon = CreateWeapon(weaponContent, additionData, shooter);
            
            weapon.BulletsPool = bulletsPool;
            weapons[(int) weaponContent.Data.weaponSlot] = weapon;
            
            // New weapons start deactivated. Only selection through SelectWeapon or Update
            // activates one.
            weapon.Deactivate();

            return weapon;
        }

        public void RemoveWeapon(WeaponSlot weaponSlot)
        {
            var weapon = weapons[(int) weaponSlot];
            if (weapon != null)
            {
                weapon.Destroy();
                weapons[(int) weaponSlot] = null;
            }
        }

        public void SelectWeapon(WeaponSlot weaponSlot)
        {
            var currentWeapon = weapons[(int) currentSlot];
            
            // With an empty current slot, selection is ignored, so a switch cannot start from an
            // empty slot.
            if (currentWeapon == null)
                return;

            // Reselecting the current slot cancels any pending switch and reactivates the weapon if
            // it was deactivated; one still being put away for the switch is reactivated in Update.
            if (currentSlot == weaponSlot)
            {
                reactivateCurrent = nextSelectedSlot != currentSlot && !currentWeapon.IsDeactivated;
                nextSelectedSlot = currentSlot;
                
                if (currentWeapon.IsDeactivated)
                {
                    onWeaponSlotChanged(currentSlot);
                    currentWeapon.Activate();
                }
                
                return;
            }
            
            // The slot itself changes later, in Update, after deactivation completes.
            currentWeapon.Deactivate();

            reactivateCurrent = false;
            nextSelectedSlot = weaponSlot;
        }
  
        public void SelectPrevious()
        {
            SelectWeapon(previousSlot);
        }
   
        public void Update()
        {
            var currentWeapon = weapons[(int) currentSlot];
            if (currentWeapon != null)
            {
                // The weapon is updated even while deactivating, so that its deactivation can
                // complete. Actions are cleared afterwards, so each AddAction applies to a single
                // update.
                currentWeapon.Update();
                currentWeapon.ResetActions();
            }

            if (nextSelectedSlot != currentSlot)
            {
                // The switch waits for the old weapon to finish deactivating. The slot changes and
                // the callback fires even if the new slot is empty.
                if (currentWeapon == null || currentWeapon.IsDeactivated)
                {
                    var nextWeapon = weapons[(int) nextSelectedSlot];

                    previousSlot = currentSlot;
                    currentSlot = nextSelectedSlot;
                    onWeaponSlotChanged(currentSlot);
                    
                    if (nextWeapon != null)
                    {
                        nextWeapon.Activate();
                    }
                }
            }
            else if (reactivateCurrent && currentWeapon != null && currentWeapon.IsDeactivated)
            {
                reactivateCurrent = false;
                onWeaponSlotChanged(currentSlot);
                currentWeapon.Activate();
            }
        }
        
        public void SetState(int flags, bool forceSet)
        {
            var currentWeapon = weapons[(int) currentSlot];
            
            if (currentWeapon != null)
            {
                currentWeapon.SetState(flags, forceSet);
            }
        }

        public void AddAmmoAllWeapons(float percent, bool includeClip = false)
        {
            percent = Mathf.Clamp01(percent);

            foreach (var weapon in weapons)
            {
                if (weapon != null)
                {
                    var ammoData = weapon.AmmoData;
                    
                    if (ammoData != null)
                    {
                        var clipCapacity = includeClip ? ammoData.ClipCapacity : 0;

                        // The amount is a fraction of the reserve capacity, plus the clip capacity
                        // when includeClip is set, truncated to an integer. Example: MaxAmmo 90,
                        // clip 30, includeClip, 0.5 gives 60. Weapons whose AmmoData is null are
                        // skipped.
                        var ammoCount = (int) ((ammoData.MaxAmmo + clipCapacity) * percent);
                        
                        ammoData.AddAmmo(ammoCount, includeClip);
                    }
                }
            }
        }

        public void AddAction(WeaponAction weaponAction)
        {
            var currentWeapon = weapons[(int) currentSlot];
            
            if (currentWeapon != null)
            {
                currentWeapon.AddAction(weaponAction);
            }
        }

        public void SynchronizeWeaponState(WeaponSlot weaponSlot, Common.Data.Weapons.WeaponInfo[] weaponsInfo)
        {
            // Any pending switch or reactivation is cancelled, and the slot is set with no
            // deactivation step.
            reactivateCurrent = false;
            if (currentSlot != weaponSlot)
            {
                currentSlot = weaponSlot;
                nextSelectedSlot = currentSlot;
                onWeaponSlotChanged(currentSlot);
            }

            for (var i = 0; i < weapons.Length; i++)
            {
                var weapon = weapons[i];
                if (weapon != null)
                {
                    // weaponsInfo is indexed by slot value and must have an entry for every
                    // occupied slot.
                    weapon.SynchronizeWeaponState(weaponsInfo[i]);
                }
            }
        }
        
        private Weapon CreateWeapon(WeaponContent weaponContent, WeaponAdditionData additionData, IWeaponShooter shooter)
        {
            Weapon weapon = null;

            if (weaponContent is MeleeWeaponContent)
            {
                weapon = new MeleeWeapon((MeleeWeaponContent) weaponContent, additionData, shooter);
            }
            else if (weaponContent is GunWeaponContent)
            {
                // Gun content of kind HeavyMachinegun gets the spin-up weapon. All other guns
                // become a plain MachineGunWeapon. Other content types produce null.
                if (weaponContent.Data.weaponKind == WeaponKind.HeavyMachinegun)
                    weapon = new HeavyMachineGunWeapon((GunWeaponContent) weaponContent, additionData, shooter);
                else
                    weapon = new MachineGunWeapon((GunWeaponContent) weaponContent, additionData, shooter);
            }

            return weapon;
        }
    }
}
