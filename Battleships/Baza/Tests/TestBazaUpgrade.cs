/*
 * Scene test for BazaUpgrade. It builds a Baza from the model in the root's
 * BazaUpgradeRenderSettings, wraps it in an upgrade with a zero-experience commander, and
 * activates it. Every boost is answered by resetting and rerunning the same upgrade. It also
 * exposes its own transform through ITransform.
 */
using Battleships.Camera;
using Helpers;
using UnityEngine;

namespace Battleships.Baza.Tests
{
    public class TestBazaUpgrade : MonoBehaviour, ITransform
    {
        public GameObject root;
        public CameraGodViewSettings cameraSettings;
        [CopyDeep]
        public Baza.BazaData data;
        [CopyDeep]
        public BazaSpawnData buildingsId;
        [CopyDeep]
        public BazaUpgrade.BazaUpgradeData dataUpgrade;

        private BazaUpgrade bazaUp;
        private Transform tr;

        public void Start()
        {
            tr = GetComponent<Transform>();
            var renderSettings = root.GetComponent<BazaUpgradeRenderSettings>();
            var building = new Baza(renderSettings.modelBaza, data, buildingsId);
        
        
            bazaUp = new BazaUpgrade(root, building, dataUpgrade, new CommanderData.CommanderInfo() {Experience = 0,Stats = new CommanderData.CommanderInfo.Statistics()});
            bazaUp.Activate();
            bazaUp.onBoost += (state) =>
            {
                bazaUp.Reset();
                // The boosted upgrade is rerun for the same id and place with timeLeft set to 0.
                bazaUp.RunUpgrade(new UpgradeState() { id = state.id, place = state.place, timeLeft = 0 });
            };
        }

        public Transform Transform => tr;
    }
}
