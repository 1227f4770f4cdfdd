/*
 * Inspector bindings for one dock part button; Awake replaces info with the ButtonInfo on the same
 * object.
 */
using UISystem;
using UnityEngine;

namespace Battleships.UpgraderShips
{
    public class PartRenderSettings : MonoBehaviour
    {
        public TextExtended count;
        public TextExtended price;
        public UISystem.ButtonInfo info;

        public RectTransform flyPart;

        public void Awake()
        {
            info = gameObject.GetComponent<UISystem.ButtonInfo>();
        }
    }
}
