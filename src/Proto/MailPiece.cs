/*
 * A mail object on the table carrying two MailData records: the correct one from the pony, and the
 * current one the player builds up. While the piece is dragged, it shows a preview on the
 * MailPlacement beneath it and switches the preview when it moves over another one. On drop it
 * plays a sound and hands itself to that placement. Stamps go into the first free stamp slot and
 * add their value to the current stamp count.
 */
using Quavelia.PostPoners.Interactables;
using Quavelia.PostPoners.Tools;
using UnityEngine;

namespace Quavelia.PostPoners.Proto
{
    public class MailPiece : MonoBehaviour
    {
        public MailData correctMailStatus;
        public MailData currentMailStatus;
        public SpriteRenderer spriteRenderer;
        public Transform stampParent;
        public Transform[] postageStampParents;
        public DragInput dragInput;
        public bool send;
        public bool refused;
        MailPlacement oldPlacement;

        public AudioSource audioSource;
        public AudioClip mailGrabSound;
        public AudioClip mailLetGoSound;
        void Start()
        {
            dragInput.onDragStart.AddListener(() =>
            {
                audioSource.PlayOneShot(mailGrabSound, 0.6f);
            });
            dragInput.onDragDone.AddListener(PutDownMail);
        }

        public void SetMailData(MailData data)
        {
            correctMailStatus = data;
            // The current status starts empty, with no destination and zero stamps, so the player
            // must supply both.
            currentMailStatus = new MailData();
        }
        
        public void AddStamp(PostageStampInstance stamp)
        {
            // When every slot is full, the stamp is destroyed and the count stays as it was.
            int slot = GetEmptySlot();
            if (slot == -1)
            {
                Destroy(stamp.gameObject);
                return;
            }
                
            // The stamp's bitValue is added to the total; for example, stamps worth 1 and 2 give a
            // StampAmount of 3.
            currentMailStatus.StampAmount += stamp.bitValue;
            stamp.transform.SetParent(postageStampParents[slot],false);
            stamp.transform.localPosition = Vector3.zero;
            // The stamp is drawn one sorting order above the mail sprite and is no longer masked,
            // so it shows on top.
            stamp.spriteRenderer.sortingOrder = spriteRenderer.sortingOrder + 1;
            stamp.spriteRenderer.maskInteraction = SpriteMaskInteraction.None;
        }

        public void RemoveAllStamps()
        {
            foreach (Transform t in postageStampParents)
            {
                // AddStamp puts at most one stamp into a slot, so only child 0 needs destroying.
                if(t.childCount != 0)
                    Destroy(t.GetChild(0).gameObject);
            }
            currentMailStatus.StampAmount = 0;
        }
        
        public bool HasEmptySlot()
        {
            foreach (Transform t in postageStampParents)
            {
                if (t.childCount == 0)
                    return true;
            }
            return false;
        }

        int GetEmptySlot()
        {
            for (int i = 0; i < postageStampParents.Length; i++)
            {
                if (postageStampParents[i].childCount == 0)
                    return i;
            }

            return -1;
        }
        
        void Update()
        {
            if(dragInput.Dragging)
                CheckForPreview();
        }

        void CheckForPreview()
        {
            MailPlacement placement = RaycastHelper.Raycast2DAllComponent<MailPlacement>(transform.position);
            // Previews change only when the placement under the piece changes: the old placement
            // is cleared first, then the new one is shown. A null placement means the piece is
            // over no placement.
            if (oldPlacement != placement)
            {
                if(oldPlacement)
                    oldPlacement.SetPreview(null);
                    
                
                if (placement)
                    placement.SetPreview(this);
            }

            oldPlacement = placement;
        }

        void PutDownMail()
        {
            audioSource.PlayOneShot(mailLetGoSound, 0.6f);
            // The placement last found while dragging receives the mail. Clearing the reference
            // means the next drag starts without one.
            if (oldPlacement)
                oldPlacement.SetMail(this);

            oldPlacement = null;
        }
    }
}
