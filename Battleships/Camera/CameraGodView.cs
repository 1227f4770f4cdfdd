/*
 * Keeps a top-down camera inside an axis-aligned box and moves it either instantly or through
 * DOTween tweens, with a separate tween for shaking. The constructor obtains the camera, either
 * spawned from a prefab or found by name, and copies a start object's pose. SetupBoundMoveArea
 * must be called next, because the offset and tween methods test the target point against moveArea
 * and return without moving when it falls outside. Before an instant move, a running move tween is
 * completed so it cannot later pull the camera toward an old target.
 */
using DG.Tweening;
using UnityEngine;

#region Setings

namespace Battleships.Camera
{
    /// <summary>
    /// Serializable so the values can be set in the inspector and then handed to the CameraGodView
    /// constructor.
    /// </summary>
    [System.Serializable]
    public class CameraGodViewSettings
    {
        /// <summary>
        /// When set, the camera is instantiated from this prefab and nameGoCamera is ignored.
        /// </summary>
        public GameObject prefabCamera;
        public string nameGoCamera = "Camera";
        /// <summary>
        /// Name of the scene object whose position and rotation the camera copies once on
        /// construction; it must exist, since its transform is read without a null check.
        /// </summary>
        public string nameGoStartCamera = "CameraStart(S)";
        public bool fog = true; // Включить/выключить туман
        public FogMode fogMode = FogMode.Linear; // Режим тумана
        public float fogStart = 20f;  // Начало дистанции тумана
        public float fogEnd = 22f; // Конец дистанции тумана
        /// <summary>
        /// Height forced onto the camera by SetPosition and Move.
        /// </summary>
        public float hightY;
        /// <summary>
        /// World units per second used by Move, scaled there by Time.smoothDeltaTime.
        /// </summary>
        public float speedMove;
    }
}
#endregion

namespace Battleships.Camera
{
    public class CameraGodView
    {
        CameraGodViewSettings settings;
        UnityEngine.Camera cam;
        Transform transform;
        /// <summary>
        /// A default Bounds has zero size at the origin, so until SetupBoundMoveArea runs nearly
        /// every move is rejected.
        /// </summary>
        Bounds moveArea;
        Tweener moveTweener;
        Tweener shakeTweener;

        public CameraGodView(CameraGodViewSettings settigs)
        {
            settings = settigs;
            if (settigs.prefabCamera != null) 
                cam = Object.Instantiate(settigs.prefabCamera).GetComponent<UnityEngine.Camera>();
            else
            cam = GameObject.Find(settigs.nameGoCamera).GetComponent<UnityEngine.Camera>();
            var startPos = GameObject.Find(settigs.nameGoStartCamera);
            transform = cam.GetComponent<Transform>();
            transform.position = startPos.GetComponent<Transform>().position;
            transform.rotation = startPos.GetComponent<Transform>().rotation;
        }

        public UnityEngine.Camera Camera
        {
            get
            {
                return cam;
            }
        }

        public void SetupBoundMoveArea(Bounds bound)
        {
            moveArea = bound;
        }

        /// <summary>
        /// Replaces y with hightY, then places the camera with no bounds check, so it can be put
        /// outside moveArea.
        /// </summary>
        public void SetPosition(Vector3 pos)
        {
            pos.y = settings.hightY;
            transform.position = pos;
        }

        public void SetPositionScreenSpace(Vector3 posScreenSpace)
        {
            SetPosition(this.transform.position - cam.ScreenToViewportPoint(posScreenSpace));
        }

        public void SetOffsetScreenSpace(Vector3 offset)
        {
            offset.y = 0;
             
            // The test uses the destination, so a step that would cross the edge is dropped whole
            // rather than clamped.
            if (!moveArea.Contains(transform.position + offset))
            { 
                return;
            }
            if (moveTweener != null && moveTweener.IsPlaying())
            {
                moveTweener.Complete();
            }
            transform.Translate(offset, Space.World);
        }
        public void SetOffsetWorldSpace(Vector3 offset)
        {
            offset.y = 0;

            if (!moveArea.Contains(transform.position + offset))
            {
                return;
            }
            if (moveTweener != null && moveTweener.IsPlaying())
            {
                moveTweener.Complete();
            }
            transform.position = transform.position + offset;
        }
        /// <summary>
        /// Like SetOffsetWorldSpace, but when the full step would leave moveArea it retries with x
        /// removed, so the camera can still slide along a side edge. Example: on the right edge,
        /// offset (1,0,0.5) fails, then (0,0,0.5) is applied if still inside.
        /// </summary>
        public void SetOffsetWorldSpaceSmooth(Vector3 offset)
        {
            offset.y = 0;

            if (!moveArea.Contains(transform.position + offset))
            {
                var unlimitedOffset = offset;
                unlimitedOffset.x = 0;
                if (!moveArea.Contains(transform.position + unlimitedOffset))
                    return;
                    // Reached only when the z-only offset fits; on this path a running tween is
                    // not completed.
                    transform.position = transform.position + unlimitedOffset;
                return;
            }
            if (moveTweener != null && moveTweener.IsPlaying())
            {
                moveTweener.Complete();
            }
            transform.position = transform.position + offset;
        }

        /// <summary>
        /// A call with one Vector3 binds here rather than to the overload below, because C# prefers
        /// the candidate needing no default argument; the vector is an offset from the current
        /// position, tweened over 0.2 s.
        /// </summary>
        public void MoveTo(Vector3 offset)
        {
            offset.y = 0;

            if (!moveArea.Contains(transform.position + offset))
            {
                return;
            }
            if (moveTweener != null && moveTweener.IsPlaying())
            {
                moveTweener.Complete();
            }

            moveTweener = transform.DOMove(transform.position + offset, 0.2f); ;

        }
        /// <summary>
        /// Tweens to an absolute point; y is kept as given, and a running tween is killed, leaving
        /// the camera where it stopped instead of jumping to the old target.
        /// </summary>
        public void MoveTo(Vector3 worldPosition, float time = 0.2f)
        {
            if (!moveArea.Contains(worldPosition))
            {
                return;
            }
            if (moveTweener != null && moveTweener.IsPlaying())
            {
                moveTweener.Kill();
            }

            moveTweener = transform.DOMove(worldPosition, time);
        }

        /// <summary>
        /// Completing a running shake first snaps it to its end, so the new shake starts from a
        /// settled position.
        /// </summary>
        public void Shake(float time, Vector3 strengh, int vibrato = 10, float randomes = 90, bool snapping = true, bool fadeOut = true)
        {
            if (shakeTweener != null && shakeTweener.IsPlaying())
            {
                shakeTweener.Complete();
            }
            shakeTweener = transform.DOShakePosition(time, strengh, vibrato, randomes, snapping, fadeOut);
        }

        /// <summary>
        /// direction 0..1, value != 0;
        /// </summary>
        public void Move(Vector3 direction)
        {
            // Example: direction (0,0,1), speedMove 10, smoothDeltaTime 0.02 gives a 0.2 unit step
            // along z.
            Vector3 move = direction * settings.speedMove * Time.smoothDeltaTime;
            // Bounds are checked before the height is reset, so the y part of direction still
            // counts in the test.
            if (!moveArea.Contains(transform.position + move))
            { 
                return;
            }
            transform.position += move;
            var pos = transform.position;
            pos.y = settings.hightY;
            transform.position = pos;
        }

        public void MoveFollow(Transform target)
        {
            if (!moveArea.Contains(target.position))
            { }
        }
    }
}
