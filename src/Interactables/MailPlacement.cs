using Quavelia.PostPoners.Proto;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

namespace Quavelia.PostPoners.Interactables
{
    /// <summary>
    /// Supports the placement and management of the current active mail position.
    /// </summary>
    public class MailPlacement : MonoBehaviour
    {
        public MailPlacementPreview mailPreview;
        
        public UnityEvent<MailPiece> onMailPlaced = new UnityEvent<MailPiece>();
        public UnityEvent<MailPiece> onMailRemoved = new UnityEvent<MailPiece>();

        private Sequence moveToSeq;

        private MailPiece mail;
        private bool mailPlaced;

        /// <summary>
        /// Sets the mail to be shown as a mail preview
        /// </summary>
        /// <param name="mail"></param>
        public void SetPreview(MailPiece mail)
        {
            mailPreview.SetMailPreview(mail);
        }

        /// <summary>
        /// Sets the mail to be shown in the mail position
        /// </summary>
        /// <param name="mail"></param>
        public void SetMail(MailPiece mail)
        {
            this.mail = mail;
            mailPreview.SetMailPreview(null);
            moveToSeq = DOTween.Sequence();

            // Picking the mail up off the desk is what fires the removal.
            mail.dragInput.onDragStart.AddListener(MailRemoved);
            mail.transform.SetParent(mailPreview.preview.transform, true);

            // Lifts the mail slightly above the preview spot before it settles into place at the
            // local origin.
            moveToSeq.Append(mail.transform.DOMove(mailPreview.PreviewPos + Vector3.up * 0.25f, 0.15f));
            moveToSeq.Append(mail.transform.DOLocalMove(Vector3.zero, 0.3f));
            moveToSeq.OnComplete(MailPlaced);
        }

        /// <summary>
        /// Callback when the mail has been placed
        /// </summary>
        private void MailPlaced()
        {
            mailPlaced = true;
            onMailPlaced.Invoke(mail);
        }
        
        /// <summary>
        /// Callback when the mail has been removed from the desk
        /// </summary>
        private void MailRemoved()
        {
            mail.dragInput.onDragStart.RemoveListener(MailRemoved);
            mail.transform.SetParent(null);

            // onMailRemoved fires only if placement had finished, so picking up during the move-in
            // sends no removal.
            if (mailPlaced)
                onMailRemoved.Invoke(mail);
            mailPlaced = false;

            // Stops a move-in that is still running so it cannot pull the mail back.
            KillSequence();
        }

        private void KillSequence() => moveToSeq.Kill();
    }
}
