/*
 * Owns one instantiated copy of a projectile prefab and places, shows, hides or destroys it
 * through its transform. SetState activates the object, moves it to the start point and turns it
 * toward the second argument. That argument is treated as a world position to look at, not as a
 * direction.
 */
using UnityEngine;

namespace Battleships.Cannons
{
    public class CannonballRender
    {
        public Transform Transform { get; private set; }

        public CannonballRender(GameObject prefab)
        {
            GameObject instance = GameObject.Instantiate(prefab);
            Transform = instance.GetComponent<Transform>();

        }

        #region Function

        public void SetState(Vector3 startPoint, Vector3 direction)
        {
            Transform.gameObject.SetActive(true);
            Transform.position = startPoint;
            Transform.LookAt(direction);
        }

        public void MoveTo(Vector3 position)
        {
            // Skips the move once Transform has been cleared.
            if(Transform != null)
            {
                Transform.position = position;
            }
        }

        public void Show()
        {
            Transform.gameObject.SetActive(true);
        }

        public void Hide()
        {
            Transform.gameObject.SetActive(false);
        }

        public void Destroy()
        {
            GameObject.Destroy(Transform.gameObject);
        }
        #endregion
    }
}
