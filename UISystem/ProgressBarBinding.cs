/*
 * Holds the Image whose fill amount the progress bars set.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UISystem {
    public class ProgressBarBinding : MonoBehaviour {
        public Image fill;
    }
}
