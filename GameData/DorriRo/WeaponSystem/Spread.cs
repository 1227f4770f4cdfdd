/*
 * Tracks a weapon's current spread angle, which shots push up and Update eases back toward a
 * resting value. Assigning Settings sets the resting value from spread.x, and spread.y is the
 * ceiling. Both are scaled by settings.multiplier and BaseMultiplier.
 */
using UnityEngine;
using Common.Data.Characters;
using GameData.DomainObjects.WeaponSystem;

namespace DorriRo.WeaponSystem
{
    public class Spread
    {
        /// <summary>
        /// Recomputes the resting target from the new settings. Example: spread (1, 5), multiplier
        /// 2, base 1 gives a target of 2 and a ceiling of 10.
        /// </summary>
        public SpreadSettings Settings { set
        {
            settings = value;
            SetDestinationSpread(settings.spread.x * settings.multiplier * baseMultiplier);
        } }

        /// <summary>
        /// A change here affects the ceiling at once, but the resting target only on the next
        /// Settings assignment.
        /// </summary>
        public float BaseMultiplier { 
            get => baseMultiplier; 
            set => baseMultiplier = value;
        }
        
        public float CurrentSpread { get => currentSpread;}
        
        private SpreadSettings settings;

        private float currentSpread;
        private float destinationSpread;
        
        private float baseMultiplier = 1;

        public void AddSpreadPerShot()
        {
            // This does nothing until Settings has been assigned.
            if (settings == null)
                return;

            AddSpread(settings.addSpreadPerShot);
        }
        
        public void AddSpread(float addSpread)
        {
            // The added amount is scaled by settings.multiplier but not by BaseMultiplier. The
            // result is clamped between 0 and the ceiling.
            SetCurrentSpread(currentSpread + addSpread * settings.multiplier);
        }
        
        public void Update()
        {
            // Moves toward the target at restoreAngleSpeed per second and stops exactly on it,
            // without overshooting.
            if (destinationSpread > currentSpread)
            {
                currentSpread += settings.restoreAngleSpeed * Time.deltaTime;
                if (currentSpread > destinationSpread)
                    currentSpread = destinationSpread;
            }
            else if (destinationSpread < currentSpread)
            {
                currentSpread -= settings.restoreAngleSpeed * Time.deltaTime;
                if (currentSpread < destinationSpread)
                    currentSpread = destinationSpread;
            }
        }
        
        private void SetCurrentSpread(float spread)
        {
            currentSpread = Mathf.Clamp(spread, 0, settings.spread.y * settings.multiplier * baseMultiplier);
        }

        private void SetDestinationSpread(float spread)
        {
            destinationSpread = Mathf.Clamp(spread, 0, settings.spread.y * settings.multiplier * baseMultiplier);
        }
    }
}
