/*
 * Picture and text slots that LoadTipRender fills with a tip's sprite and text.
 */
using UISystem;
using UnityEngine;
using UnityEngine.UI;


namespace Battleships
{
    public class TipSimpleSettings : MonoBehaviour
    {
        public Image picture;
        public TextExtended text;
    }
}
