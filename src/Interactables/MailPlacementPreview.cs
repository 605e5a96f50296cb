using Quavelia.PostPoners.Proto;
using UnityEngine;

namespace Quavelia.PostPoners.Interactables
{
    /// <summary>
    /// Supports the logic of displaying a preview of the mail on the designated position
    /// </summary>
    public class MailPlacementPreview : MonoBehaviour
    {
        public SpriteRenderer preview;

        public Vector3 PreviewPos => preview.transform.position;

        private void Start()
        {
            SetMailPreview(null);
        }

        public void SetMailPreview(MailPiece mail)
        {
            // Null hides the preview; the sprite and scale are left as they were until the next
            // mail.
            preview.enabled = mail != null;

            if (mail)
            {
                preview.sprite = mail.spriteRenderer.sprite;
                // Copies the scale from the parent of the mail's sprite renderer, so the preview
                // matches the mail's size on the desk.
                preview.transform.localScale = mail.spriteRenderer.transform.parent.localScale;
            }
        }
    }
}
