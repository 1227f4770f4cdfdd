/*
 * Extends the window binding with a No button for dialogs.
 */
using UnityEngine.UI;
namespace UISystem {

    public class DialogBinding : WindowBinding {

        public Button No;
    }
}
