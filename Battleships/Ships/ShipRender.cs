/*
 * Presents a ship model. It reads ShipRenderSettings and the Animator from the model and creates
 * the destroy, spawn and fire effects from those settings. It tints the model for its side and
 * sets the animator parameters "Health", "Dead" and "Spawn". Completion of spawn and death is
 * reported through Timer callbacks, which Destroy cancels. A null Transform marks the render as
 * destroyed, and both Dead overloads then return early.
 */
using System;
using Battleships.Modes;
using DG.Tweening;
using EffectSystem;
using Helpers;
using Helpers.Logger;
using UnityEngine;

namespace Battleships.Ships
{
    public class ShipRender
    {
        #region Fields
        protected ShipRenderSettings settings;
        protected Animator animator;
        
        protected IEffect effectDestroy;
        protected IEffect effectSpawn;
        protected IEffect effectFire;
        
        /// <summary>
        /// Kept so Destroy can cancel callbacks that are still pending.
        /// </summary>
        protected Timer onDelaySpawn;
        protected Timer onDelayDead;
        #endregion

        #region Base
        public Transform Transform { get; private set; }

        public ShipRender(GameObject model, Side side)
        {
            Transform = model.GetComponent<Transform>();
            animator = model.GetComponent<Animator>();

            settings = model.GetComponent<ShipRenderSettings>();
            
            effectDestroy = settings.destroy.CreateEffect();
            effectSpawn = settings.spawn.CreateEffect();
            effectFire = settings.fire.CreateEffect();

            SetSide(side);
        }

        /// <summary>
        /// Takes one of three routes. With neither renderer it only logs. With a skinned mesh it
        /// either tints a single material's "_ColorSide" or swaps in a copy of the side material.
        /// Otherwise it tints the sprite material's "_Color".
        /// </summary>
        public void SetSide(Side side)
        {
            var skinsMesh = settings.ballonSkinMesh;
            if (skinsMesh == null && settings.balloonSprite == null)
            {
                Log.Info($"Dont has material for ship {Transform.gameObject}");
            }
            else if (skinsMesh != null)
            {
                // Reading Renderer.materials gives this renderer its own material instances, so
                // the tint does not change other ships that share the asset.
                if (skinsMesh.materials.Length == 1)
                {
                    var material = skinsMesh.materials[0];
                    switch (side)
                    {
                        case Side.First:
                            material.SetColor("_ColorSide", settings.Side1Color);
                            break;
                        case Side.Second:
                            material.SetColor("_ColorSide", settings.Side2Color);
                            break;
                    }  
                }
                else
                {
                    // Index 1 is used when no material name contains either side material's name;
                    // otherwise it is the first match.
                    var indexTarget = 1;
                    var material = skinsMesh.materials;
                    for (int i = 0; i < material.Length; i++)
                    {
                        if (material[i].name.Contains(settings.Side1.name) || material[i].name.Contains(settings.Side2.name))
                        {
                            indexTarget = i;
                            break;
                        }
                    }
                    
                    switch (side)
                    {
                        case Side.First:
                            material[indexTarget] = new Material(settings.Side1);
                            break;
                        case Side.Second:
                            material[indexTarget] = new Material(settings.Side2);
                            break;
                    }
                    // The array has to be assigned back, because editing the returned copy alone
                    // does not change the renderer.
                    skinsMesh.materials = material;
                }
            }
            else
            {
                var mat = settings.balloonSprite.material;
                switch (side)
                {
                    case Side.First:
                        mat.SetColor("_Color", settings.Side1Color);
                        break;
                    case Side.Second:
                        mat.SetColor("_Color", settings.Side2Color);
                        break;
                }
            }
        }

        /// <summary>
        /// Everything is guarded by Transform, so a second call does nothing.
        /// </summary>
        public void Destroy()
        {
            if (Transform != null)
            {
                UnityEngine.Object.Destroy(Transform.gameObject);

                effectDestroy?.Destroy();
                effectSpawn?.Destroy();
                effectFire?.Destroy();

                effectDestroy = null;
                effectSpawn = null;
                effectFire = null;
                Transform = null;

                onDelayDead?.Cancel();
                onDelayDead = null;
                onDelaySpawn?.Cancel();
                onDelaySpawn = null;
            }
        }
        #endregion

        #region Triggers
        /// <summary>
        /// Expects a fraction from 0 to 1, as computed by the ship's health subscription.
        /// </summary>
        public void Health(float amount01)
        {
            animator.SetFloat("Health", amount01);
        }

        public void Dead()
        {
            if(Transform == null) return;
            
            effectDestroy.Execute();
            animator.SetBool("Dead", true);
        }
        /// <summary>
        /// Also stops the fire effect. onDead is scheduled only when the destroy effect's settings
        /// are EffectCompoundSettings, using their lifeTime; otherwise it is never invoked.
        /// </summary>
        public void Dead(Action onDead)
        {
            if (Transform == null) return;

            effectDestroy.Execute();
            Putout();
            
            animator.SetBool("Dead", true);

            if (effectDestroy.Settings is EffectCompoundSettings settings)
            {
                onDelayDead = Timer.In(settings.lifeTime, () =>
                {
                    onDead?.Invoke();
                });
            }
        }
        /// <summary>
        /// Clears "Dead", sets "Spawn" and reports completion through a Timer of 1, kept in
        /// onDelaySpawn so Destroy can cancel it.
        /// </summary>
        public virtual void Spawn(Action onFinishRespawn)
        {
            effectSpawn.Execute();
            animator.SetBool("Dead", false);
            animator.SetBool("Spawn", true);
            onDelaySpawn = Timer.In(1, () => { onFinishRespawn?.Invoke(); });
        }
        public virtual void Arson()
        {
            effectFire?.Execute();
        }

        public virtual void Putout()
        {
            effectFire?.Stop();
        }

        /// <summary>
        /// Returns the animator to full health and neither dead nor spawning, so a pooled ship can
        /// be reused.
        /// </summary>
        public void Reset()
        {
            animator.SetFloat("Health", 1.0f);
            animator.SetBool("Dead", false);
            animator.SetBool("Spawn", false);
        }
        #endregion
    }
}
