/*
 * A scene test harness: Start builds a ColonyCannon for Side.First from the inspector model and
 * data and puts the target on Side.Second, and two OnGUI buttons fire the cannon or activate its
 * crew.
 */
using Battleships.Modes;
using Gamemaker;
using UnityEngine;

namespace Battleships.Cannons
{
    public class TestColonyCannon : MonoBehaviour
    {
        public GameObject modelCannon;
        public ColonyCannon.ColonyCannonData colonyCannonData;

        public GameObject targetModel;
        public TestTargetCannon target;

        ColonyCannon cannon;

        public void Start()
        {
            cannon = new ColonyCannon(GameInfo.GetUniqueID(), modelCannon, colonyCannonData, Side.First, 0,false); 
            target.Side = Side.Second;
            
        }

        public void OnGUI()
        {
            if (GUILayout.Button("Fire"))
            {
                cannon.Fire();
            }
            if (GUILayout.Button("Crew Activate"))
            {
                cannon.Activate(Side.First);
            }
        }
    }
}
