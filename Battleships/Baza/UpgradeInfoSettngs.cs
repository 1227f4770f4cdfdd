/*
 * Inspector references for the upgrade info panel: name, preview and parameter texts; total and
 * remaining time in several formats; build and boost buttons with the boost cost; a lock object
 * with its amount; and the build-in-progress object with its progress bar.
 */
using System.Collections.Generic;
using UISystem;
using UnityEngine;
using UnityEngine.UI;

namespace Battleships.Baza
{
    public class UpgradeInfoSettngs : MonoBehaviour
    {
        public TextExtended  name;
        public Image              preview;
        public List<TextExtended> parameters;
        public TextExtended            timeTotal;
        public TextExtended            timeLeft;
        public TextExtended            timeLeftMinSec;
        public TextExtended            timeLeftSec;
        public Button             buttonBuild;
        public Button        buttonBoostBuild;
        public TextExtended                costBoost;
        public GameObject         lockUpgrade;
        public TextExtended            lockAmount;
        
        public GameObject        makeBuild;
        public ProgressBarBinding progressBuild;
    }
}
