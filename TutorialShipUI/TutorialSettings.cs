using UnityEngine;
using UnityEngine.UI;
namespace TutorialShip.UI
{
    /// <summary>
    /// Holds scene references for the tutorial form.
    /// </summary>
    public class TutorialSettings : MonoBehaviour
    {
        /// <summary> Кнопка помощь </summary>
        public Button btnHelp;       
    }
}
