/*
 * Lets an object be dragged with the mouse, then snaps it back to where the drag began and reports
 * the drop point through OnPosDrop. OnPosDrag receives each intermediate position.
 * Input.mousePosition is in screen pixels, so the transform is placed in screen space.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Battleships.Ships
{
    public class DragHandler : MonoBehaviour, IDragHandler, IBeginDragHandler, IEndDragHandler
    {
        public  bool IsDrag { get; private set; }
       private Vector3   pos;
       private Transform tr;

        public Action<Vector3> OnPosDrag;
        public Action<Vector3> OnPosDrop;
       


        private void Start()
        {
            tr = GetComponent<Transform>();

        }
        /// <summary>
        /// Moves the transform to the pointer and reports that new position, not the event's delta.
        /// </summary>
        public void OnDrag(PointerEventData eventData)
        {
            tr.position = Input.mousePosition;
            OnPosDrag?.Invoke(tr.position);
        }
        public void OnBeginDrag(PointerEventData eventData)
        {
            IsDrag = true;
            pos    = tr.position;
           
        }
        /// <summary>
        /// The drop point is read before the reset, and the transform is restored again after
        /// OnPosDrop in case the handler moved it.
        /// </summary>
        public void OnEndDrag(PointerEventData eventData)
        {
            IsDrag     = false;
            Vector3 dropPos = tr.position;
            tr.position = pos;
            OnPosDrop?.Invoke(dropPos);
            tr.position = pos; 
        }
    }
}
