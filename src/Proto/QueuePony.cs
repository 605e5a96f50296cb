/*
 * Draws a small queued pony from PonyData and can turn it around to leave. Assign enables the
 * body, mane and horn sprites that match the pony's type and tints them. Flip mirrors the figure
 * and raises it in draw order.
 */
using System;
using UnityEngine;

namespace Quavelia.PostPoners.Proto
{
    public class QueuePony : MonoBehaviour
    {
        public SpriteRenderer BodyNoWings;
        public SpriteRenderer BodyYesWings;

        public SpriteRenderer HairNoHorn;
        public SpriteRenderer HairYesHorn;

        public SpriteRenderer EyeColor;
        public SpriteRenderer Horn;

        public PonyData data;

        [SerializeField] public Transform ParentTransform;

        public void Assign(PonyData data)
        {
            this.data = data;

            EyeColor.enabled = true;
            EyeColor.color = data.EyeColor;

            // Pegasus is the only type with the winged body and unicorn the only one with the
            // horn, which takes the coat colour; a type outside these three leaves the body, mane
            // and horn as they were.
            if(data.Type == PonyData.PonyType.Earth)
            {
                BodyYesWings.enabled = false;
                BodyNoWings.enabled = true;
                BodyNoWings.color = data.CoatColor;

                HairNoHorn.enabled = true;
                HairYesHorn.enabled = false;
                HairNoHorn.color = data.ManeColor;

                Horn.enabled = false;
            }
            else if(data.Type == PonyData.PonyType.Unicorn)
            {
                BodyYesWings.enabled = false;
                BodyNoWings.enabled = true;
                BodyNoWings.color = data.CoatColor;

                HairNoHorn.enabled = false;
                HairYesHorn.enabled = true;
                HairYesHorn.color = data.ManeColor;

                Horn.enabled = true;
                Horn.color = data.CoatColor;
            }
            else if(data.Type == PonyData.PonyType.Pegasus)
            {
                BodyYesWings.enabled = true;
                BodyNoWings.enabled = false;
                BodyYesWings.color = data.CoatColor;

                HairNoHorn.enabled = true;
                HairYesHorn.enabled = false;
                HairNoHorn.color = data.ManeColor;

                Horn.enabled = false;
            }
        }

        public void Flip()
        {
            var scale = ParentTransform.localScale;
            // Negating x mirrors the figure, and a second call mirrors it back.
            ParentTransform.localScale = new Vector3(-scale.x, scale.y, scale.z);
            foreach (var rend in GetComponentsInChildren<SpriteRenderer>())
            {
                // Each call adds 5 to every child sprite's order, so the leaving pony draws above
                // queued ponies that use the same orders; repeated calls keep adding.
                rend.sortingOrder += 5;
            }
        }
    }
}
