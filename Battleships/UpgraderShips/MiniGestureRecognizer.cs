/*
 * Turns one touch, or the left mouse button in the editor, into at most one swipe event per drag.
 * Update reads GetTouch each frame and stores the start position on the first moving frame. On a
 * later moving frame it picks a direction from the total displacement and raises the static Swipe
 * event. The swiping and eventSent flags persist across frames, and a frame with zero delta clears
 * both.
 */
using System;
using UnityEngine;

namespace Battleships.UpgraderShips
{
    public class MiniGestureRecognizer : MonoBehaviour
    {
        public enum SwipeDirection
        {
            Up,
            Down,
            Right,
            Left
        }

        /// <summary>
        /// Static, so any subscriber hears swipes from every recognizer instance.
        /// </summary>
        public static event Action<SwipeDirection> Swipe;

        private bool swiping = false;
        private bool eventSent = false;
        private Vector2 lastPosition;

        private bool sourceScrollVert;
        private bool sourceScrollHorz;

        private Vector3 lastMousePosition;

        public void Start()
        {
        }

        /// <summary>
        /// In the editor, deltaPosition is measured from the press point rather than from the
        /// previous frame, so it stays nonzero while the mouse is held away from where it was
        /// pressed. Releasing the button returns a zero delta, which ends the drag.
        /// </summary>
        public Touch GetTouch()
        {
            if (Application.isEditor)
            {
                if (Input.GetMouseButtonDown(0))
                {
                    lastMousePosition = Input.mousePosition;
                }
                if (Input.GetMouseButton(0))
                {
                    Touch touch = new Touch();
                    touch.fingerId = 10;

                    touch.position = Input.mousePosition;
                    touch.deltaTime = Time.deltaTime;

                    touch.deltaPosition = Input.mousePosition - lastMousePosition;
                    touch.phase = Input.GetMouseButtonDown(0) ?
                        TouchPhase.Began : (touch.deltaPosition.sqrMagnitude > 1f ? TouchPhase.Moved : TouchPhase.Stationary);

                    touch.tapCount = 1;

                    return touch;
                }
                else
                {
                    return new Touch() { deltaPosition = Vector2.zero };
                }
            }
            else
            {
                return Input.GetTouch(0);
            }
        }

        private void Update()
        {
            if (Application.isEditor == false)
            {
                if (Input.touchCount == 0) return;
            }

            var touch = GetTouch();

            if (touch.deltaPosition.sqrMagnitude != 0)
            {
                if (!swiping)
                {
                    swiping = true;
                    lastPosition = touch.position;
                }
                else
                {
                    if (!eventSent)
                    {
                        if (Swipe != null)
                        {
                            Vector2 move = touch.position - lastPosition;
                            // The dominant axis wins, and ties go to the vertical branch. Example:
                            // a move of (30, -10) gives Right, and (10, -30) gives Down.
                            if (Mathf.Abs(move.x) > Mathf.Abs(move.y))
                            {
                                if (move.x > 0)
                                    Swipe(SwipeDirection.Right);
                                else
                                    Swipe(SwipeDirection.Left);
                            }
                            else
                            {
                                if (move.y > 0)
                                    Swipe(SwipeDirection.Up);
                                else
                                    Swipe(SwipeDirection.Down);
                            }
                            // Set only when someone is subscribed, so a drag that starts without
                            // listeners can still fire once one subscribes mid-drag.
                            eventSent = true;
                        }
                    }
                }
            }
            else
            {
                swiping = false;
                eventSent = false;
            }
        }
    }
}
