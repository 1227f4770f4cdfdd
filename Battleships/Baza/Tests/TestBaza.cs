/*
 * Scene test for Baza: Start builds one from the root model, the data and the spawn data and puts
 * the test target on side Second, and two GUI buttons activate or deactivate it.
 */
using Battleships.Baza;
using Battleships.Cannons;
using Battleships.Modes;
using Gamemaker.Misc;
using Helpers;
using UnityEngine;

namespace Battleships.Baza.Tests
{
    public class TestBaza : MonoBehaviour
    {
        [CopyDeep]
        public Baza.BazaData data;
        public Side side = Side.First;
        public GameObject root;
        public TestTargetCannon target;
        public BazaSpawnData buildingsId;

        private Baza baza;

        private void Start()
        {
            baza = new Baza(root, data, buildingsId);
            target.Side = Side.Second;
        }

        public void OnGUI()
        {
            if (GUILayout.Button("Activate"))
            {
                baza.Activate();
            }

            if (GUILayout.Button("Deactivate"))
            {
                baza.Deactivate();
            }
        }
    }
}
