/*
 * Forwards mail placement events to the scale: a placed letter sets the scale from its weight, and
 * removal resets it to zero.
 */
using Quavelia.PostPoners.Proto;
using UnityEngine;

namespace Quavelia.PostPoners.Interactables
{
    /// <summary>
    /// Updates the tipping scale to the weight of the mail.
    /// </summary>
    public class MailToScaleCoupling : MonoBehaviour
    {
        public ScaleControl scale;
        public MailPlacement placement;

        void Start()
        {
            placement.onMailPlaced.AddListener((MailPiece mail) => UpdateScale(mail.correctMailStatus.Weight));
            placement.onMailRemoved.AddListener((MailPiece mail) => UpdateScale(0));
        }

        private void UpdateScale(int weight)
        {
            // Halved in float division, so a weight of 3 becomes 1.5 rather than 1.
            scale.SetWeight(weight / 2f);
        }
    }
}
