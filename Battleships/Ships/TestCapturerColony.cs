/*
 * Scene harness for CapturerColony and Disaster. Start logs each attack damage that
 * receiverDisaster receives, builds a Side.First Disaster on its own render, and builds a
 * Side.Second CapturerColony with empty callbacks. The OnGUI buttons then drive both by hand.
 */
using Battleships.Disasters;
using Battleships.Modes;
using Helpers;
using UnityEngine;

namespace Battleships.Ships
{
	public class TestCapturerColony : MonoBehaviour
	{
		public GameObject modelCapturer;
		public GameObject modelDisaster;
		public ReceiveDisaster receiverDisaster;
		public CapturerColony.CapturerColonyData capturerData;

        DisasterRender renderDisaster;
        Disaster disaster;
        CapturerColony captureColony;

        private void Start()
        {
			receiverDisaster.onAttack += (DisasterAttack x) => Debug.Log(x.amountDamage);

			renderDisaster = new DisasterRender(modelDisaster);
            disaster = new Disaster(renderDisaster, capturerData.disasterData, Side.First);

            captureColony = new CapturerColony(modelCapturer, capturerData, Side.Second, () => { }, () => { });
        }

		public void OnGUI()
		{
            if (GUILayout.Button("Disaster Move"))
            {
				disaster.Activate(this.gameObject.GetComponent<Transform>().position);
				// Starts the disaster at this object's position, moves it along Vector3.left, and
				// deactivates it when MoveTo calls back.
				disaster.MoveTo(Vector3.left,()=>disaster.Deactivate());
            }

			if (GUILayout.Button("Spawn Disaster"))
			{
				// Asks the colony to launch its own disaster from here toward the left.
				captureColony.SpawnDisaster(this.gameObject.GetComponent<Transform>().position, Vector3.left);
			}

            if (GUILayout.Button("Capturer Activate"))
            {
                captureColony.Activate();
            }

			if (GUILayout.Button("Capturer Deactivate"))
			{
				captureColony.Deactivate();
			}
            if (GUILayout.Button("Destroy"))
            {
				captureColony.Destroy();
            }
		}
	}
}
