/*
 * When enabled, removes the CharacterJoint from each Transform in bones or, if that array is
 * empty, from this object's parent. It logs a warning when there is no parent or no joint to
 * remove.
 */
using UnityEngine;

namespace EffectSystem
{
    public class BreakJoint : MonoBehaviour
    {
        public Transform[] bones;

        public void OnEnable()
        {
            // Unity calls OnEnable only while the object is active, so this check matters when the
            // public method is called directly.
            if (!gameObject.activeInHierarchy)
                return;

            if (bones.Length > 0)
            {
                foreach (var bone in bones)
                {
                    DestroyCharacterJoint(bone);
                }
            }
            else
            {
                var target = transform.parent;
                if (target == null)
                {
                    Debug.LogWarning("BreakJoint effect need attach to another gameobject !");
                }
                else
                {
                    DestroyCharacterJoint(target);
                }
            }
        }

        private void DestroyCharacterJoint(Transform tr)
        {
            var joint = tr.GetComponent<CharacterJoint>();
            if (joint == null)
            {
                Debug.LogWarning("CharacterJoint not found with " + transform.parent);
                return;
            }

            Destroy(joint);
        }
    }
}
