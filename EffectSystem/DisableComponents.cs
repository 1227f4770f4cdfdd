/*
 * In Start, destroys every component on each listed object except Transform (including
 * RectTransform) and DestroyNotificator, and leaves the objects in place.
 */
using UnityEngine;
using Helpers;

namespace EffectSystem {
    public class DisableComponents : MonoBehaviour {

        public GameObject[] objects;

        void Start() {
            foreach (var go in objects) {
                var comps = go.GetComponents<Component>();
                foreach (var comp in comps) {
                    if (!(comp as Transform) && !(comp as DestroyNotificator)) {
                        Destroy(comp);
                    }
                }
            }
        }
    }

}
