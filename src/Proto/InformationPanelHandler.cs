/*
 * Tracks the single open information panel and closes the previous panel when another one opens.
 */
using UnityEngine;

namespace Quavelia.PostPoners.Proto
{
    public class InformationPanelHandler : MonoBehaviour
    {
        public InformationPanel[] panels;
        public InformationPanel open;

        /// <summary>
        /// Returns false when the panel is already the tracked one; a destroyed previous panel
        /// tests false and is not closed.
        /// </summary>
        public bool Open(InformationPanel panel)
        {
            if (open == panel)
                return false;
            if (open)
                open.CloseWindow();
            open = panel;
            return true;
        }

        public void Close(InformationPanel panel)
        {
            // Only the open panel is forgotten; closing another one keeps it.
            if (open == panel)
                open = null;
        }
    }
}
