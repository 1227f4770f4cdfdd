/*
 * An empty MonoBehaviour base; ButtonInfo extends it with a Button.
 */
using UnityEngine;

namespace UISystem {
    public class UIElementBaseInfo : MonoBehaviour {
    }
}
