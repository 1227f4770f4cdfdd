/*
 * Holds the Button a UI element info component refers to.
 */
using UnityEngine.UI;

namespace UISystem {
    public class ButtonInfo : UIElementBaseInfo {
        public Button button;
    }
}
