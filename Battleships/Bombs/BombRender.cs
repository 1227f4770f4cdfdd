/*
 * Wraps a bomb's model GameObject. It reads the model's Transform and BombRenderSettings, builds
 * the explosion effect from those settings once at construction, and provides the show, hide, move
 * and destroy operations that Bomb calls. Destroy removes both the effect and the GameObject,
 * while Dispose only clears references.
 */
using System;
using UnityEngine;
using EffectSystem;

namespace Battleships.Bombs
{
    /// <summary>
    /// Component on the bomb model holding the explosion effect settings that BombRender reads.
    /// </summary>
    public class BombRenderSettings : MonoBehaviour
    {
        public EffectCompoundSettings effectExplosion;
    }

    public class BombRender : IDisposable
    {
        public Transform Transform { get; private set; }

        private BombRenderSettings settings;
        private IEffect effectExplosion;

        /// <summary>
        /// The model must carry BombRenderSettings, because settings is dereferenced immediately.
        /// </summary>
        public BombRender(GameObject model)
        {
            Transform = model.GetComponent<Transform>();
            settings = model.GetComponent<BombRenderSettings>();
            effectExplosion = settings.effectExplosion.CreateEffect();
        }

        public void SetState(Vector3 startPoint, Vector3 direction)
        {
            Transform.gameObject.SetActive(true);
            Transform.position = startPoint;
            // LookAt takes a world point, so direction is treated as a target position rather than
            // a direction vector.
            Transform.LookAt(direction);
        }

        public void MoveTo(Vector3 position)
        {
            // Tolerates a disposed render with a null Transform, unlike Show, Hide and Destroy.
            if (Transform != null)
            {
                Transform.position = position;
            }
        }

        public void Show()
        {
            Transform.gameObject.SetActive(true);
        }

        public void ShowExplosion()
        {
            effectExplosion?.Execute();
        }

        public void Hide()
        {
            Transform.gameObject.SetActive(false);
        }

        public void Destroy()
        {
            effectExplosion?.Destroy();

            UnityEngine.Object.Destroy(Transform.gameObject);
        }

        public void Dispose()
        {
            Transform = null;
            settings = null;

            effectExplosion = null;
        }
    }
}
