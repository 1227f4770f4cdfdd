/*
 * Turns drag gestures into camera pans and wraps CameraGodView movement calls. The constructor
 * takes the move box from the bounds of the scene collider named "AreaForCamera(S)" and, when a
 * "MouseCover(S)" object exists, hooks its EventTrigger drag events; AddListeners hooks further
 * triggers the same way. All hooked triggers write the same lastMousePos and startMousePos, and
 * Draggable gates both drag start and drag steps.
 */
using EntityRenderSystem.Input;
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.Rendering;

namespace Battleships.Camera
{
    public class CameraStreamBattleController
    {
        public CameraGodView godView;
        /// <summary>
        /// Raised on every drag step once the cursor is more than one pixel from where the drag
        /// began, so listeners get it repeatedly during one drag.
        /// </summary>
        public Action onDragDelta;
        public InputInfo<CameraStreamBattleController> InputInfo { get; private set; }
        Vector2 lastMousePos;
        Vector2 startMousePos;
        public bool Draggable { get; set; }

        public CameraStreamBattleController(CameraGodView godView)
        {
            Draggable = true;
            this.godView = godView;
            var cam = UnityEngine.GameObject.Find("AreaForCamera(S)").GetComponent<Collider>();
            var mouseCover = UnityEngine.GameObject.Find("MouseCover(S)");
            if (mouseCover != null)
            {
                InputInfo = new InputInfo<CameraStreamBattleController>(this, mouseCover.GetComponent<EventTrigger>());

                InputInfo.BeginDrag += (CameraStreamBattleController upgrade, BaseEventData eventData) => {
                    if (Draggable)
                    {
                        // Starting point for the first Drag delta; while Draggable is false it is
                        // not refreshed, so a drag begun then uses the last stored position.
                        lastMousePos = eventData.currentInputModule.input.mousePosition;
                        startMousePos = lastMousePos;
                    }
                };

                InputInfo.Drag += (CameraStreamBattleController upgrade, BaseEventData eventData) => {
                    if (Draggable)
                    {
                        // World-space distance from the current cursor point back to the previous
                        // one, so the camera moves against the cursor and the scene follows it.
                        // Example: the cursor moves right, the current point has larger x, so the
                        // offset x is negative.
                        this.godView.SetOffsetWorldSpace(
                        godView.Camera.ScreenToWorldPoint(lastMousePos) -
                        this.godView.Camera.ScreenToWorldPoint(eventData.currentInputModule.input.mousePosition)
                        );
                        lastMousePos = eventData.currentInputModule.input.mousePosition;

                        // Example: start (100,100), now (100,101.5) gives distance 1.5, above 1,
                        // so onDragDelta fires.
                        var distanceDrag = Vector3.Distance(startMousePos, lastMousePos);
                        if (distanceDrag > 1f)
                        {
                            onDragDelta?.Invoke();
                        }
                    }
                };
            }
            
            // Runs whether or not the mouse cover exists.
            this.godView.SetupBoundMoveArea(cam.bounds);
        }

        /// <summary>
        /// Each trigger must already list BeginDrag and Drag entries, since FirstOrDefault yields
        /// null otherwise and reading callback throws. These handlers read Input.mousePosition
        /// instead of the event data.
        /// </summary>
        public void AddListeners(EventTrigger[] listEvents)
        {
            foreach (var item in listEvents)
            {
                item.triggers.FirstOrDefault(x => x.eventID == EventTriggerType.BeginDrag).callback.AddListener((x) =>
                {
                    if (Draggable)
                    {
                        lastMousePos = Input.mousePosition;
                        startMousePos = lastMousePos;
                    }
                });
                item.triggers.FirstOrDefault(x => x.eventID == EventTriggerType.Drag).callback.AddListener((x) =>
                {
                    if (Draggable)
                    {
                        godView.SetOffsetWorldSpace(
                        godView.Camera.ScreenToWorldPoint(lastMousePos) -
                        godView.Camera.ScreenToWorldPoint(Input.mousePosition));

                        lastMousePos = Input.mousePosition;

                        var distanceDrag = Vector3.Distance(startMousePos, lastMousePos);
                        if (distanceDrag > 1f)
                        {
                            onDragDelta?.Invoke();
                        }
                    }
                });
            }
        }
        #region
        /// <summary>
        /// The position is set first, so it is not checked against the new bounds.
        /// </summary>
        public void SetupLocation(Vector3 position, Bounds areaForMove)
        {
            godView.SetPosition(position);
            godView.SetupBoundMoveArea(areaForMove);
        }

        /// <summary>
        /// Instant pan by a world offset, dropped if it would leave the box.
        /// </summary>
        public void MoveTo(Vector3 offsetPosCamera)
        {
            godView.SetOffsetWorldSpace(offsetPosCamera);
        }

        public void MoveToDirectionSmooth(Vector3 offsetPosCamera)
        {
            godView.SetOffsetWorldSpaceSmooth(offsetPosCamera);
        }

        /// <summary>
        /// Tweens to an absolute world position over timeLerp seconds.
        /// </summary>
        public void MoveTo(Vector3 newWorldPosCamera, float timeLerp)
        {
            godView.MoveTo(newWorldPosCamera, timeLerp);
        }
        /// <summary>
        /// Vector3.forward is +z, back is -z, left is -x and right is +x; power scales the
        /// per-frame step that Move computes.
        /// </summary>
        public void MoveForward(float power = 1f)
        {
            godView.Move(Vector3.forward * power);
        }

        public void MoveBackward(float power = 1f)
        {
            godView.Move(Vector3.back * power);
        }

        public void MoveLeft(float power = 1f)
        {
            godView.Move(Vector3.left * power);
        }

        public void MoveRight(float power = 1f)
        {
            godView.Move(Vector3.right * power);
        }

        public void MoveToTarget(Transform tr)
        {
            godView.MoveFollow(tr);
        }
        #endregion
    }

}
