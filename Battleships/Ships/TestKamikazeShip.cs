/*
 * Scene harness that builds a bomb, an engine and its steam render, a kamikaze captain, a ship
 * render, kamikaze ship logic and a SourceShips base from inspector data. Each object is built on
 * its own in Start, with no links between them, and the OnGUI buttons exercise them one at a time.
 */
using Battleships.Bombs;
using Gamemaker;
using Helpers;
using UnityEngine;

namespace Battleships.Ships
{
    public class TestKamikazeShip : MonoBehaviour
    {
        public GameObject ship, engineModel, target, sourceShip;
        [CopyDeep]
        public Engine.EngineData engineData;
        [CopyDeep]
        public CapitanKamikaze.CapitanKamikazeData capitanKamikazeData;
        [CopyDeep]
        public Bomb.BombData bombData;
        [CopyDeep]
        public ShipKamikaze.ShipKamikazeData shipData;
        [CopyDeep]
        public SourceShips.SourceShipsData sourceShipData;
        EngineSteamRender engineRender;
        Engine engine;
        MasterCannons masterCannon;
        CapitanKamikaze capitan;
        ShipRender shipRender;
        ShipKamikaze shipLogic;
        SourceShips sourceShips;
        Bomb bomb;
        public void Start()
        {
            bomb = new Bomb(GameInfo.GetUniqueID(), new BombRender(ship), bombData);
            engineRender = new EngineSteamRender(engineModel);
            engine = new Engine(engineModel, engineData);
            // The two callbacks only log, so activation of the captain shows up in the console.
            capitan = new CapitanKamikaze(ship, capitanKamikazeData, () => { Debug.Log("Start"); }, () => { Debug.Log("Stop"); });

            shipRender = new ShipRender(ship, Battleships.Modes.Side.First);
            shipLogic = new ShipKamikaze(ship, shipData, Battleships.Modes.Side.First, false);
            // collectStats is left at its default of false.
            sourceShips = new SourceShips(sourceShip, sourceShipData);
        }

        public void OnGUI()
        {
            if (GUILayout.Button("Engine Start"))
            {
                engineRender.Enable();
            }
            if (GUILayout.Button("Engine Stop"))
            {
                engineRender.Disable();
            }
            if (GUILayout.Button("Start Move"))
            {
                // Moves toward the target object's position as it is at the moment of the click.
                engine.Enable(target.GetComponent<Transform>().position);
            }
            if (GUILayout.Button("Stop Move"))
            {
                engine.Disable();
            }
            if (GUILayout.Button("Enable Capitan Shun (Side.First)"))
            {
                capitan.Activate(Battleships.Modes.Side.First);
            }
            if (GUILayout.Button("Health 1"))
            {
                shipRender.Health(1f);
            }
            if (GUILayout.Button("Health 0.5"))
            {
                shipRender.Health(0.5f);
            }
            if (GUILayout.Button("Health 0.1"))
            {
                shipRender.Health(0.1f);
            }
            if (GUILayout.Button("Spawn"))
            {
                shipRender.Spawn(() => Debug.Log("Finish spawn"));
            }
            if (GUILayout.Button("Dead"))
            {
                shipRender.Dead();
            }
            if (GUILayout.Button("Recolor Side2"))
            {
                shipRender.SetSide(Battleships.Modes.Side.Second);
            }
            if (GUILayout.Button("Full Ship Kamikaze Side1"))
            {
                shipLogic.Activate();
            }
            if (GUILayout.Button("Start Source Ship Kamikaze Side1"))
            {
                // Spawn uses only x of this random vector, so the ship appears at some x in [0, 3]
                // on the base's y and z; the name is lowercased to match the "kamikaze" key.
                sourceShips.Spawn(new Vector3(Random.Range(0, 3f), Random.Range(0, 3f), Random.Range(0, 3f)), "kamikaze", Battleships.Modes.Side.First);
                // The target's world position is converted to a screen point for the resource
                // markers.
                sourceShips.SpawnResource(target.GetComponent<Transform>().position);
            }
            if (GUILayout.Button("Dead All spawn ships"))
            {
                // Takes the objects ObjectCollect returns for the Ship filter and calls Die on
                // each.
                Gamemaker.Misc.ObjectCollect.Gets(x => x is Ship).ConvertAll(x=> x as Ship).ForEach(x => x.Die());
            }
        }
    }
}
