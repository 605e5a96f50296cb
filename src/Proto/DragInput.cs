/*
 * Lets the player drag a 2D object with the mouse and raises UnityEvents when a drag starts and
 * ends. Each frame the object moves by how far the mouse's world position changed. A drag begins
 * only when the left press lands on this object's collider and not on UI. With holdOnClick set,
 * releasing the left button does not drop the object; the drag ends on a right-button release, and
 * left presses and releases during the drag raise their own events.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace Quavelia.PostPoners.Proto
{
    public class DragInput : MonoBehaviour
    {
        public UnityEvent onDragDone = new UnityEvent();

        public UnityEvent onDragStart = new UnityEvent();
        public UnityEvent onPressedWhileDrag = new UnityEvent();
        public UnityEvent onClickWhileDrag = new UnityEvent();

        Collider2D thisColl;
        Camera cam;

        bool mouseOver;
        bool clickWhileDrag;
        bool dragging;
        public bool Dragging => dragging;
        Vector3 prevDragPos;
        Vector3 prevDragWorldPos;

        public bool holdOnClick;
        public bool stopWhenClickDragging;
        
        /// <summary>
        /// Update relies on both cached values, so this object or a child needs a Collider2D and
        /// the scene needs a main camera.
        /// </summary>
        protected virtual void Start()
        {
            thisColl = GetComponentInChildren<Collider2D>();
            cam = Camera.main;
        }

        void Update()
        {
            Vector3 currentDragWorldPos = cam.ScreenToWorldPoint(Input.mousePosition);
            mouseOver = thisColl.OverlapPoint(currentDragWorldPos);

            if (holdOnClick && dragging)
            {
                if (Input.GetMouseButtonDown(0))
                {
                    clickWhileDrag = true;
                    onPressedWhileDrag.Invoke();
                }

                if (clickWhileDrag && Input.GetMouseButtonUp(0))
                {
                    clickWhileDrag = false;
                    onClickWhileDrag.Invoke();
                }
            }
            
            // Start dragging if the player starts pressing the mouse
            if (Input.GetMouseButtonDown(0) && mouseOver && !EventSystem.current.IsPointerOverGameObject() && !dragging)
            {
                Ray ray = cam.ScreenPointToRay(Input.mousePosition);
                // If we are not hitting the collider
                if (Physics2D.Raycast(ray.origin,ray.direction).collider != thisColl)
                    return;
                
                dragging = true;
                prevDragWorldPos = currentDragWorldPos;
                onDragStart.Invoke();
            }
            
            // While the player is dragging, move the game object along with the mouse
            if (Dragging)
            {
                // With stopWhenClickDragging set, the object holds still while a left button
                // pressed during a hold-drag stays down. prevDragWorldPos is not updated
                // meanwhile, so on release the object catches up with all the mouse movement made
                // during the hold.
                if (!stopWhenClickDragging || !clickWhileDrag)
                {
                    // Moving by the change in position, instead of snapping to the cursor, keeps
                    // the grab offset. For example, with the object at (0,0) grabbed at (1,0), a
                    // move of the mouse to (3,0) gives delta (-2,0), and the object ends up at
                    // (2,0).
                    Vector3 delta = prevDragWorldPos - currentDragWorldPos;
                    transform.position -= delta;
                    prevDragWorldPos = currentDragWorldPos;
                }
            }
            
            // Stop dragging when the mouse button is released
            if ((holdOnClick ? Input.GetMouseButtonUp(1) : Input.GetMouseButtonUp(0)) && Dragging)
            {
                onDragDone.Invoke();
                dragging = false;
                clickWhileDrag = false;
            }
        }
    }
    
}
