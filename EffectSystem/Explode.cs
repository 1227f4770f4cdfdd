/*
 * On Start, pushes every Rigidbody whose collider lies within radius of this object away from its
 * position with an explosion force.
 */
using UnityEngine;

namespace EffectSystem
{
    public class Explode : MonoBehaviour
    {
        public float power = 5.0f;
        public float radius = 10.0f;
        public float upwards = 1.0f;
        public ForceMode force = ForceMode.Impulse;

        void Start()
        {
            Execute(transform, radius, power);
        }

        public void Execute(Transform transform, float radius, float power)
        {
            Collider[] overlapSphere = Physics.OverlapSphere(transform.position, radius);
            foreach (Collider c in overlapSphere)
            {
                // Only a Rigidbody on the collider's own GameObject is found; upwards and force
                // always come from the component fields, even when Execute is called with other
                // arguments.
                if (c)
                {
                    Rigidbody rigidbody = c.GetComponent<Rigidbody>();
                    if (rigidbody)
                        rigidbody.AddExplosionForce(power, transform.position, radius, upwards, force);
                }
            }
        }
    }
}
