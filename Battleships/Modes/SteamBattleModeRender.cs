/*
 * Sets up how the battle scene is shown and controlled. The constructor reads camera settings from
 * the "SteamBattle" RTS node, builds a god-view camera limited to a scene collider's bounds,
 * applies fog, wraps the ground's EventTrigger as input, and creates color zones whose element
 * calculation runs as a background task. Handlers on the ObjectCollect registration events add or
 * remove each ship's Transform in the color-zone list for its side. The owner calls Update each
 * frame for keyboard and scroll-wheel camera movement, and Destroy to stop the zone task. Scene
 * objects are looked up by name, so a missing name throws when GetComponent is called on the null
 * result.
 */
using Gamemaker.Misc;
using UnityEngine;

using Battleships.Camera;
using EntityRenderSystem.Input;
using RTS;
using System;
using UnityEngine.AI;
using EntityRenderSystem;
using SoundSystem;
using EffectSystem;
using Helpers;

namespace Battleships.Modes
{
    using ColorZones;

    public class SteamBattleModeRender
    {
        public CameraStreamBattleController View { get; private set; }
        public InputInfo<IEntity> Ground { get; private set; }
        public GameObject BeachSide2 { get; private set; }
        public ColorZones ColorZones { get; private set; }
        public Action<int, Side, float> onTakePeople;
        /// <summary>
        /// Task running ColorZones.CalcZoneElementsAsync; it is kept so that Destroy can stop it.
        /// </summary>
        TaskManager.Task colorZonesUpdate;
        Vector3 prevMousePos;

        public SteamBattleModeRender()
        {
            var res = RtsManagerData.FindNode<DB.SteamBattleRts>("SteamBattle");
            var setCamera = res.cameraSettings;
            View = new CameraStreamBattleController(new CameraGodView(setCamera));
            UnityEngine.Camera.SetupCurrent(View.godView.Camera);
            // The physics raycaster only reports pointer hits on the "Props" layer.
            View.godView.Camera.gameObject.GetComponent<UnityEngine.EventSystems.PhysicsRaycaster>().eventMask = LayerMask.GetMask("Props");
            // The camera's start point and movement area come from marker objects in the scene,
            // not from the settings node.
            Vector3 pos = GameObject.Find("CameraStart(S)").GetComponent<Transform>().position;
            Vector3 originalPos = pos;
            Bounds movingArea = GameObject.Find("AreaForCamera(S)").GetComponent<Collider>().bounds;
            View.SetupLocation(originalPos, movingArea);

            RenderSettings.fogMode = setCamera.fogMode;
            RenderSettings.fogStartDistance = setCamera.fogStart;
            RenderSettings.fogEndDistance = setCamera.fogEnd;
            RenderSettings.fog = setCamera.fog;
            var ground = GameObject.FindWithTag("Ground");
            var inputComponent = ground.GetComponent<UnityEngine.EventSystems.EventTrigger>();
            Ground = new InputInfo<IEntity>(null, inputComponent);
            BeachSide2 = GameObject.Find("SpawnZonePlayer2(Special)");
            ColorZones = new ColorZones(UnityEngine.Object.FindObjectOfType<Battleships.ColorZones.ColorZonesSettings>());
            ColorZones.Create();
            // Zone elements are computed asynchronously from the ship lists that the registration
            // handlers below keep up to date.
            colorZonesUpdate = new TaskManager.Task(ColorZones.CalcZoneElementsAsync(), true);

            // Expects every registered object to implement ISide, because Side is read before the
            // IShip check. Only ships go into the list for their side.
            ObjectCollect.onRegistry += (x) =>
            {
                if((x as ISide).Side == Side.First && x is IShip)
                {
                    ColorZones.sideShip1.Add((x as IShip).Transform);
                }

                if((x as ISide).Side == Side.Second && x is IShip)
                {
                    ColorZones.sideShip2.Add((x as IShip).Transform);
                }
            };

            // Mirrors the registration handler, so a ship leaves its side's list when it is
            // unregistered.
            ObjectCollect.onUnregistry += (x) =>
            {
                if((x as ISide).Side == Side.First && x is IShip)
                {
                    ColorZones.sideShip1.Remove((x as IShip).Transform);
                }

                if((x as ISide).Side == Side.Second && x is IShip)
                {
                    ColorZones.sideShip2.Remove((x as IShip).Transform);
                }
            };
        }

        /// <summary>
        /// Stops only the color-zone task. Camera and event handlers are left in place.
        /// </summary>
        public void Destroy() 
        {
            colorZonesUpdate?.Stop();
        }

        public void Pause() 
        {
        }

        public void Resume()
        {
        }

        /// <summary>
        /// The camera target is the scene object "SelfBasePointForCamera(S)", and 0.5f is passed to
        /// MoveTo as the second argument.
        /// </summary>
        public void MoveCameraToSelfBase()
        {
            Transform pointForCameraChoiseShip = GameObject.Find("SelfBasePointForCamera(S)").GetComponent<Transform>();
            View.MoveTo(pointForCameraChoiseShip.position, 0.5f);
        }

        public void CampeteMission()
        {
            Transform pointForCamera = GameObject.Find("EnemyBasePointForCamera(S)").GetComponent<Transform>();
            View.MoveTo(pointForCamera.position, 0.5f);
        }

        /// <summary>
        /// A failed mission uses the same camera view as returning to the player's own base.
        /// </summary>
        public void FailMission()
        {
            MoveCameraToSelfBase();
        }

        /// <summary>
        /// The class is not a MonoBehaviour, so Unity never calls its private LateUpdate. The
        /// camera only reacts to input while the owner calls this method every frame.
        /// </summary>
        public void Update()
        {
            LateUpdate();
        }

        void LateUpdate()
        {
            // W takes priority over S, and A over D. Holding both keys of a pair moves only in the
            // first direction, while one key from each pair moves on both axes.
            if (UnityEngine.Input.GetKey(KeyCode.W))
            {
                View.MoveForward(1);
            }
            else if (UnityEngine.Input.GetKey(KeyCode.S))
            {
                View.MoveBackward(1);
            }

            if (UnityEngine.Input.GetKey(KeyCode.A))
            {
                View.MoveLeft(1);
            }
            else if (UnityEngine.Input.GetKey(KeyCode.D))
            {
                View.MoveRight(1);
            }

            // Any positive wheel value moves one unit forward and any negative value one unit
            // back, whatever the magnitude. Zero does nothing.
            var scrollWheel = UnityEngine.Input.GetAxis("Mouse ScrollWheel");
            if (scrollWheel > 0.0f)
            {
                View.MoveTo(Vector3.forward * 1);
            }

            if (scrollWheel < 0.0f)
            {
                View.MoveTo(Vector3.back * 1);
            }
        }
    }
}
