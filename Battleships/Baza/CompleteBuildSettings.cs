/*
 * Inspector references for the build-complete panel: name text, preview image, parameter texts and
 * the OK button.
 */
using System.Collections.Generic;
using UISystem;
using UnityEngine;
using UnityEngine.UI;

namespace Battleships.Baza
{
    public class CompleteBuildSettings : MonoBehaviour
    {
        public TextExtended  name;
        public Image              preview;
        public List<TextExtended> parameters;
        public Button buttonOk;
        
    }
}
