/*
 * Wraps an instantiated flame prefab: it places and orients the instance, starts its child
 * particle system on Show, stops it on Hide and destroys the instance on Destroy.
 */
using UnityEngine;

namespace Battleships.Cannons
{

    public class FlameRender
    {

        public Transform Transform { get; private set; }

        ParticleSystem particle;
        public FlameRender(GameObject prefab)
        {
            var model = UnityEngine.Object.Instantiate(prefab);
            Transform = model.GetComponent<Transform>();
        }
        public void SetState(Vector3 startPoint, Vector3 direction)
        {
            Transform.gameObject.SetActive(true);
            Transform.position = startPoint;
            // LookAt takes a world point, so callers pass a position one unit ahead of the source
            // rather than a bare direction.
            Transform.LookAt(direction);
        }

        public void MoveTo(Vector3 position)
        {
            if (Transform != null)
            {
                Transform.position = position;
            }
        }
        public void Show()
        {
            Transform.gameObject.SetActive(true);
            // The ParticleSystem is looked up lazily on the first Show, so a Hide before any Show
            // has no particles to stop.
            if (particle == null)
                particle = Transform.gameObject.GetComponentInChildren<ParticleSystem>();
            if (!particle.isPlaying)
                particle.Play();
        }
        public void Hide()
        {
            particle?.Stop();
        }
        public void Destroy()
        {
            UnityEngine.Object.Destroy(Transform.gameObject);
        }
    }


}
