using Quavelia.PostPoners.Proto;
using Quavelia.PostPoners.Tools;
using UnityEngine;
using UnityEngine.Events;

namespace Quavelia.PostPoners.Interactables
{
    /// <summary>
    /// Used by the stamp prefab, this supports tracking of the valid placements and also removing the stamp
    /// once placed successfully
    /// </summary>
    public class PostageStampInstance : MonoBehaviour
    {
        public UnityEvent onPlacement = new UnityEvent();

        public int bitValue;
        public SpriteRenderer spriteRenderer;

        private DragInput dragInput;
        private Collider2D stampCollider;
        public LayerMask placeableMask;

        void Start()
        {
            stampCollider = GetComponent<Collider2D>();
            dragInput = GetComponent<DragInput>();
            dragInput.onDragDone.AddListener(TrySetPostageStamp);
            dragInput.onClickWhileDrag.AddListener(TrySetPostageStamp);
        }

        void Update()
        {
            // If the stamp collider is not enabled, then don't update the color.
            if (!stampCollider.enabled)
                return;

            // Update the color of the stamp instance, such that the user knows if the
            // stamp can be placed or not
            if (dragInput.Dragging && bitValue > 0)
            {
                var mail = RaycastHelper.Raycast2DAllComponent<MailPiece>(transform.position);
                // Red warns that the mail under the stamp has no free slot.
                spriteRenderer.color = mail != null && !mail.HasEmptySlot() ? Color.red : Color.white;
            }
        }

        private void TrySetPostageStamp()
        {
            // Disable look up
            stampCollider.enabled = false;
            dragInput.enabled = false;

            // Try to use a portioned raycast. If this hits, then the mail must cover the spot, thus
            // we can assume the user is placing the stamp there.
            var mail = RaycastHelper.Raycast2DAllComponent<MailPiece>(transform.position);

            if (mail)
            {
                // A zero-value stamp acts as a remover and clears every stamp from the mail.
                if (bitValue == 0)
                    mail.RemoveAllStamps();
                else
                    mail.AddStamp(this);
            }
            else if (bitValue > 0) // No postage stamps are to be attached where there are no mail
            {
                // Fixed order for a stamp stuck somewhere other than mail.
                spriteRenderer.sortingOrder = 9;
                var hit = Physics2D.Raycast(transform.position, Vector2.zero, 99f, placeableMask);

                if (hit.collider)
                {
                    if (hit.collider.GetComponentInParent<PonyModel>())
                        hit.collider.GetComponentInParent<PonyModel>().AttachObject(gameObject);
                    // A stamp that lands on a placeable surface stays there as a child of what it
                    // hit.
                    transform.SetParent(hit.collider.transform);
                }
                else
                {
                    // A valued stamp dropped on nothing is destroyed.
                    Destroy(gameObject);
                }
            }

            transform.position += new Vector3(0f, 0f, 0.1f);
            // Invoked on every outcome so the dispenser always advances its roll.
            onPlacement.Invoke();

            if (bitValue == 0) // Always destroy no value stamps!
                Destroy(gameObject);
        }
    }
}
