/*
 * Drives the visible side of a colony cannon model: it shows or hides the model with a preview or
 * normal material, passes health to the animator, plays a destruction sequence and switches
 * sub-models by id. The constructor reads the Transform, Animator and ColonyCannonRenderSettings
 * from the model and shows it at once. Dead creates its effect once and reuses it, then calls back
 * after the effect's lifetime through a timer that Destroy cancels.
 */
using Battleships.Modes;
using EffectSystem;
using Gamemaker;
using SoundSystem;
using System;
using System.Linq;
using UnityEngine;
using Helpers;

namespace Battleships.Cannons
{

    public class ColonyCannonRender
    {

        public Transform Transform { get; private set; }
        protected Animator animator;
        protected IEffect effectDestroy;
        private ColonyCannonRenderSettings settings;
        private Timer onDelayDead;
        /// <summary>
        /// Ends with Show, so a new render is active at once; preview picks the preview material
        /// for the child SpriteRenderer, otherwise the default one.
        /// </summary>
        public ColonyCannonRender(GameObject model, bool preview = false)
        {
            Transform = model.GetComponent<Transform>();
            animator = model.GetComponent<Animator>();
            settings = model.GetComponent<ColonyCannonRenderSettings>();
            Show(preview);
        }
        public void Destroy()
        {
            effectDestroy?.Destroy();
            Transform.gameObject.SetActive(false);
            // Cancelling the pending timer keeps a Dead callback from firing after the render is
            // gone.
            onDelayDead?.Cancel();
            onDelayDead = null;
        }
        #region Show
        public void Show(bool preview)
        {
            Transform.gameObject.SetActive(true);
            if (preview)
                settings.gameObject.GetComponentInChildren<SpriteRenderer>().material = settings.previewMat;
            else
            {
                settings.gameObject.GetComponentInChildren<SpriteRenderer>().material = settings.defultMat;
            }
        }
        public void Hide()
        {
            Transform.gameObject.SetActive(false);
        }
        #endregion
        public void Health(float amount01)
        {
            animator.SetFloat("Health", amount01);
        }
        public void Dead(Action onDead)
        {
            // Without settings there is no effect prefab, so no sound, animation or callback
            // happens and onDead is never invoked.
            if (settings == null)
                return;
            SoundPlayer.PlaySound("colony_destroy");
            // The effect is instantiated only on the first Dead call; later calls move and replay
            // the same instance at the current position.
            if (effectDestroy == null)
            {
                effectDestroy = UnityEngine.Object.Instantiate(settings.destroy.gameObject)
                    .GetComponent<EffectCompoundSettings>().CreateEffect();
            }

            effectDestroy.Root.position = Transform.position;
            effectDestroy.Execute();
            animator.SetBool("Dead", true);

            var effectTime = effectDestroy.Settings as EffectCompoundSettings;
            // onDead runs only when the effect's settings are EffectCompoundSettings; their
            // lifeTime sets the delay, e.g. 2 seconds after Execute for a lifeTime of 2.
            if (effectTime != null && onDead != null)
            {
                onDelayDead = Timer.In(effectTime.lifeTime, () =>
                {
                    onDead?.Invoke();
                });
            }

        }    
        public void SetModel(string id)
        {
            GameObject model = null;
            if (settings.baseCannonSettings.cannonModels.Count > 0)
            {
                // All models are hidden first, so an id with no match leaves none of them visible.
                settings.baseCannonSettings.cannonModels.ForEach(x => x.go.SetActive(false));
                model = settings.baseCannonSettings.cannonModels.FirstOrDefault(x => x.id == id)?.go.gameObject;
                if (model != null)
                    model.SetActive(true);
            }
        }
    }
}
