/*
 * When a drag ends, snaps a draggable item back onto the table collider and keeps its z position.
 */
using DG.Tweening;
using UnityEngine;

namespace Quavelia.PostPoners.Proto
{
    public class TableItem : MonoBehaviour
    {
        public bool snapToTable = true;
        public DragInput drag;
        public Collider2D tableCollider;

        void Start()
        {
            // Without a DragInput reference, nothing is hooked up and the item never snaps.
            if (drag)
            {
                drag.onDragDone.AddListener(DragStopped);
            }
        }

        void DragStopped()
        {
            if (snapToTable)
            {
                // ClosestPoint returns only x and y, so the z position is kept by rebuilding the
                // vector instead of assigning the Vector2 directly.
                Vector2 p = tableCollider.ClosestPoint(transform.position);
                transform.position = new Vector3(p.x, p.y, transform.position.z);
            }
        }
    }
}
