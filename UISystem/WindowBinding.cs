/*
 * Inspector references to a window's label and buttons, plus its positioning offset.
 */
using UnityEngine.UI;
using UnityEngine;

namespace UISystem {
    public class WindowBinding : MonoBehaviour {

        public Text label;
        public Button buttonOk;
        public Button buttonClose;
        public Vector3 offset;
    }
}
