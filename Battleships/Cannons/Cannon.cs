/*
 * Drives one cannon: it builds a CannonRender on the given model, enables the model variant named
 * by data.id, and picks a bullet source. A cannonball source is used when
 * sourceCannonball.useSource is set, otherwise a flame source; both spawn at the muzzle point. A
 * new cannon starts charged and, when viewShell is on, already holds a visible shell. Fire plays
 * the render effect, then either spawns a fresh projectile or launches the held shell, and clears
 * both the charge and the shell. LoadShell has to run again before the next shot can launch a held
 * shell.
 */
using Gamemaker.Misc;
using System;
using UnityEngine;

namespace Battleships.Cannons
{
    public class Cannon
    {
        public CannonRender render;
        private CannonData data;
        private ISourceWeapon sourceBullet;
        private ICannonBullet bullet;
        public bool IsCharged { get; private set; }

        public Cannon(int idSource, GameObject rootModel, CannonData data) 
        {
            this.data = data;
            render = new CannonRender(rootModel);
            render.SetModel(data.id);
            if (data.sourceCannonball.useSource)
            {
                sourceBullet = new SourceCannonball(idSource, render.SourceBallPoint.gameObject, data.sourceCannonball);                
            }
            else
            {
                sourceBullet = new SourceFlame(render.SourceBallPoint.gameObject, data.sourceFlame);
            }
            SetupShell();
            LoadShell();
        }

        #region Function

        /// <summary>
        /// Destroy does not clear bullet. After it, Fire returns early because sourceBullet is
        /// null.
        /// </summary>
        public void Destroy()
        {
            render?.Destroy();
            sourceBullet?.Destroy();
            sourceBullet = null;

            render = null;
            data = null;
        }

        public void Fire()
        {
            if(sourceBullet == null)
            {
                return;
            }
            render.Fire();
            // viewShell is read from the cannonball settings even when a flame source was chosen
            // in the constructor.
            if (!data.sourceCannonball.viewShell)
            {
                sourceBullet.Spawn<System.Object>(true);
            }
            else
            {
                sourceBullet.Force(bullet);
            }

            IsCharged = false;
            bullet = null;
        }

        public void SetupShell()
        {
            IsCharged = true;
        }

        /// <summary>
        /// The null check stops repeated calls from stacking shells. The `as` cast yields null if
        /// the spawned object is not an ICannonBullet.
        /// </summary>
        public void LoadShell()
        {
            if (bullet == null && data.sourceCannonball.viewShell)
            {
                 bullet = sourceBullet.Spawn<System.Object>(false) as ICannonBullet;
            }
        }
        #endregion

        #region Declaration

        [Serializable]
        public class CannonData
        {
            public string id;
            public SourceCannonball.SourceCannonballData sourceCannonball;
            public SourceFlame.SourceFlameData sourceFlame;
        }

        #endregion Declaration
    }
}
