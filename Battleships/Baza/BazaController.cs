/*
 * Holds an active flag that only the private Activate sets, a nested MonoBehaviour type for a
 * landing detector, and a snapshot type that pairs a health value with the owning team's snapshot.
 */
using Battleships.Cannons;
using Battleships.Modes;
using Battleships.Players;
using Gamemaker;
using Helpers;
using UniRx;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Battleships.Baza
{
    public class BazaController
    {
        public bool IsActive { get; set; }

        private void Activate(bool state)
        {
            IsActive = state;
        }

        /// <summary>
        /// Held together with the snapshot and Baza render fields below; the detector start and
        /// stop methods have no body.
        /// </summary>
        private DetectorLandingDisaster detectorLanding;

        public class DetectorLandingDisaster : MonoBehaviour
        {
            
        }

        BazaSnapshot     snapshot;
        Baza             render;
        

        private void StartDetector()
        {
            
        }
        
        private void StopDetector()
        {
            
        }
    }

    public class BazaSnapshot
    {
        public float         health;
        public TeamSnapshot ownerTeam;
    }
}
