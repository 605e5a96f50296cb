using Quavelia.PostPoners.Proto;
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

namespace Quavelia.PostPoners.Interactables
{
    /// <summary>
    /// Attached to a stamp dispenser object, this script will take care of the logic of moving the stamps and spawning them.
    /// </summary>
    public class PostageStampDispenser : MonoBehaviour
    {
        public GameState state;
        public PostageStampInstance stampPrefab;
        public Transform[] stampLocations;

        public AudioClip grabSound;
        public AudioClip placeSound;
        public AudioClip stampRemovalSound;
        public AudioSource source;

        /// <summary>
        /// Sorting order while held, above stamps still in the roll, which use the spawning order.
        /// </summary>
        public int stampToOrderWhenPickup = 13;
        public int stampToOrderWhenSpawning = 9;

        private List<PostageStampInstance> instances = new List<PostageStampInstance>();

        void Start()
        {
            // If the stamps are disabled... then turn off and stop.
            if (!state.enablePostageStamps)
            {
                gameObject.SetActive(false);
                return;
            }

            InitRoll();
        }

        /// <summary>
        /// Initalizes a random roll of stamps, which the player must use to fill in the desk.
        /// </summary>
        private void InitRoll()
        {
            // Guard needed because SpawnPostageStamp indexes stampLocations by the list count.
            if (stampLocations.Length == 0)
            {
                Debug.LogError("No stamp locations assigned, no stamps will be spawned!");
                return;
            }

            // One stamp for for each position
            for (int i = 0; i < stampLocations.Length; i++)
            {
                SpawnPostageStamp();
            }

            // Only the front stamp is made draggable; the others stay disabled until they roll
            // forward.
            SetFirstActive();
        }

        /// <summary>
        /// When the pony stamp instance has been picked up, then play a sound and make it the top sprite
        /// </summary>
        /// <param name="stamp"></param>
        private void InstanceGrabbed(PostageStampInstance stamp)
        {
            source.PlayOneShot(grabSound);
            stamp.spriteRenderer.sortingOrder = stampToOrderWhenPickup;
        }

        /// <summary>
        /// When the pony stamp instance has been placed onto something, then play a sound and move to the next available order
        /// </summary>
        private void InstancePlaced()
        {
            // A zero-value stamp removes stamps, so it gets its own sound; this must run before
            // RemoveAt drops it.
            if (instances[0].bitValue == 0)
                source.PlayOneShot(stampRemovalSound);
            else
                source.PlayOneShot(placeSound);
            instances.RemoveAt(0);
            MoveRoll();
        }

        /// <summary>
        /// Moves the instances down the stack by rolling
        /// </summary>
        private void MoveRoll()
        {
            // Refills the freed back slot before the roll moves, so the count stays equal to the
            // number of locations.
            SpawnPostageStamp();

            for (int i = 0; i < instances.Count; i++)
            {
                var tween = instances[i].transform.DOMove(stampLocations[i].position, 0.2f);

                if (i == 0)
                    tween.OnComplete(SetFirstActive);
            }
        }

        /// <summary>
        /// Spawns a new postage stamp instance at the available location
        /// </summary>
        private void SpawnPostageStamp()
        {
            // Placed in the slot at the current count, i.e. the first empty one, and parented
            // there with local coordinates kept.
            PostageStampInstance newInstance = Instantiate(stampPrefab, stampLocations[instances.Count], false);
            newInstance.GetComponent<DragInput>().enabled = false;

            newInstance.spriteRenderer.sortingOrder = stampToOrderWhenSpawning;
            instances.Add(newInstance);
        }

        /// <summary>
        /// Makes the first stamp in the list draggable, and grabable
        /// </summary>
        private void SetFirstActive()
        {
            var stamp = instances[0];
            // Listeners are added here only, so each stamp is wired once, when it reaches the
            // front.
            stamp.onPlacement.AddListener(InstancePlaced);
            stamp.GetComponent<DragInput>().onDragStart.AddListener(() => InstanceGrabbed(stamp));
            stamp.GetComponent<DragInput>().enabled = true;
        }
    }
}
