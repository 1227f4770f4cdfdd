/*
 * Extends the ship render for the kamikaze boat. After the base spawn it sets the animator's
 * Detonation flag and sets SpeedBalloon to zero; DetectEnemy later sets SpeedBalloon to the given
 * value, which defaults to 1.
 */
using System;
using Battleships.Modes;
using UnityEngine;

namespace Battleships.Ships
{
    public class ShipKamikazeRender : ShipRender
    {
        public ShipKamikazeRender(GameObject model, Side side) : base(model, side) {}

        public override void Spawn(Action onFinishRespawn)
        {
            base.Spawn(onFinishRespawn);
            animator.SetBool("Detonation", true);
            animator.SetFloat("SpeedBalloon", 0);
        }

        public void DetectEnemy(float effect01 = 1)
        {
            animator.SetFloat("SpeedBalloon", effect01);
        }
    }
}
