/*
 * Drives a draggable stamp. Scrolling the wheel over it picks a destination from the shared list,
 * and pressing while dragging stamps whatever lies under it. A mail piece that is hit gets its
 * destination set and a stamp sprite, other placeable colliders only receive the sprite, and empty
 * space gets nothing. A ring of icons previews the current choice and its neighbours, and is shown
 * only while hovering without dragging.
 */
using Quavelia.PostPoners.Tools;
using UnityEngine;

namespace Quavelia.PostPoners.Proto
{
    public class InkStampObject : MonoBehaviour
    {
        public GameState state;
        public DragInput drag;
        public GameObject circle;
        public SpriteRenderer[] circleRenderer;

        public SpriteRenderer destinationStampPrefab;

        public AudioSource stampAudioSource;
        public AudioClip stampingStartSound;
        public AudioClip stampingStopSound;
        public AudioClip stampClickSound;
        public AudioClip stampGrabSound;
        public AudioClip stampLetGoSound;

        public LayerMask placeableMask;

        /// <summary>
        /// Position in the destination list; it may step past either end and is wrapped by
        /// GetDestination.
        /// </summary>
        int scrollIndex;
        bool mouseOver;
        float scrollCooldown = 0.05f;
        float scrollTime;

        void Start()
        {
            SetCircleWheel();
            drag.onDragStart.AddListener(() => stampAudioSource.PlayOneShot(stampGrabSound));
            drag.onDragDone.AddListener(()=> stampAudioSource.PlayOneShot(stampLetGoSound));
            // A press while dragging stamps; a click while dragging only plays the release sound.
            drag.onPressedWhileDrag.AddListener(RaycastToMail);
            drag.onClickWhileDrag.AddListener(StampLetGo);
        }

        void StampLetGo()
        {
            stampAudioSource.PlayOneShot(stampingStopSound);
        }

        void RaycastToMail()
        {
            stampAudioSource.PlayOneShot(stampingStartSound);
            var mail = RaycastHelper.Raycast2DAllComponent<MailPiece>(transform.position);
            TrySetStamp(mail);
        }

        void TrySetStamp(MailPiece mail)
        {
            SpriteRenderer newStamp;
            if (mail != null && mail.currentMailStatus.Dest != null)
            {
                // Mail that already has a destination reuses the first child of its stampParent,
                // which it expects to be the earlier stamp, so restamping replaces that stamp
                // instead of adding another.
                newStamp = mail.stampParent.GetChild(0).GetComponent<SpriteRenderer>();
            }
            else
            {
                newStamp = Instantiate(destinationStampPrefab);
            }
            if (mail)
            {
                // Keeps its world position, shows only inside the mail's mask and draws one
                // sorting step above the mail sprite.
                newStamp.transform.SetParent(mail.stampParent, true);
                newStamp.maskInteraction = SpriteMaskInteraction.VisibleInsideMask;
                mail.currentMailStatus.Dest = GetDestination(scrollIndex);
                newStamp.sortingOrder = mail.spriteRenderer.sortingOrder + 1;
            }
            else
            {
                // A zero direction makes this a point test at the stamp's position, limited to
                // placeable layers.
                var hit = Physics2D.Raycast(transform.position, Vector2.zero, 99, placeableMask);
                if (hit.collider)
                {
                    if (hit.collider.GetComponentInParent<PonyModel>())
                    {
                        // Registering the stamp with the pony triggers its dialogue, and the stamp
                        // is destroyed after the pony hides.
                        hit.collider.GetComponentInParent<PonyModel>().AttachObject(newStamp.gameObject);
                    }
                    newStamp.transform.SetParent(hit.collider.transform);
                }
                else
                {
                    Destroy(newStamp.gameObject);
                }
            }
            newStamp.transform.position = new Vector3(transform.position.x, transform.position.y, 1);
            newStamp.sprite = GetDestination(scrollIndex).LocationStamp;
        }

        void Update()
        {
            if (mouseOver && !drag.Dragging && !circle.activeInHierarchy)
            {
                circle.SetActive(true);
            }
            else if (mouseOver == false || drag.Dragging)
            {
                if (circle.activeInHierarchy)
                {
                    circle.SetActive(false);
                }
            }
        }

        void OnMouseEnter()
        {
            mouseOver = true;
        }

        void OnMouseExit()
        {
            mouseOver = false;
        }

        void OnMouseOver()
        {
            // Real time is used, so the throttle still works when game time is scaled.
            if (Time.realtimeSinceStartup < scrollTime + scrollCooldown)
            {
                return;
            }
            if (Input.mouseScrollDelta.y > 0)
            {
                scrollTime = Time.realtimeSinceStartup;
                scrollIndex++;
                if (scrollIndex > state.destinations.Count)
                {
                    scrollIndex += state.destinations.Count;
                }
                SetCircleWheel();
                stampAudioSource.PlayOneShot(stampClickSound);
            }
            else if (Input.mouseScrollDelta.y < 0)
            {
                scrollTime = Time.realtimeSinceStartup;
                scrollIndex--;
                if (scrollIndex < 0)
                {
                    // Wraps a step below zero to the last entry; for example, 0 with 4
                    // destinations becomes 3.
                    scrollIndex += state.destinations.Count;
                }
                SetCircleWheel();
                stampAudioSource.PlayOneShot(stampClickSound);
            }
        }

        void SetCircleWheel()
        {
            for (int i = 0; i < circleRenderer.Length; i++)
            {
                // Renderer i shows the entry i - 2 steps from the selection, so renderer 2 shows
                // the selected destination.
                circleRenderer[i].sprite = GetDestination(scrollIndex + i - 2).Icon;
            }
        }

        Destination GetDestination(int index)
        {
            // Adding Count before the remainder wraps negatives down to -Count; with 4
            // destinations, -2 gives 2 and 5 gives 1.
            return state.destinations[(index + state.destinations.Count) % state.destinations.Count];
        }
    }
}
