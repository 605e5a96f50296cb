/*
 * Slides a UI panel between its placed position and a hidden one, and reports each open and close
 * to a shared handler that keeps one panel open at a time. Opening a panel through the handler
 * closes whichever panel was open before. The open flag stops repeated calls from toggling or
 * animating the panel twice.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;

namespace Quavelia.PostPoners.Proto
{
    public class InformationPanel : MonoBehaviour
    {
        public InformationPanelHandler handler;
        public GameObject panel;
        public Button closeButton;
        public bool open;
        public bool animate;
        /// <summary>
        /// Captured from the placed position in Start and used as the target when opening.
        /// </summary>
        Vector2 showPos;
        public Vector2 hiddenPos;

        void Start()
        {
            // The placed position is the shown one; closing at start makes every panel begin
            // hidden at hiddenPos, so it is marked open first, whatever open was set to.
            showPos = transform.localPosition;
            closeButton.onClick.AddListener(CloseWindow);
            open = true;
            CloseWindow();
        }

        public void OpenWindow()
        {
            // Called before the open check so the handler can close any other open panel even when
            // this one already counts as open.
            handler.Open(this);
            if (open)
                return;
            open = true;
            panel.SetActive(true);
            AnimateWindowOpen();
        }

        public void CloseWindow()
        {
            handler.Close(this);
            if (!open)
                return;
            open = false;
            panel.SetActive(false);
            AnimateWindowClose();
        }

        public void AnimateWindowOpen()
        {
            // With animate on, the panel tweens there over half a second; otherwise it jumps there
            // at once.
            if (animate)
                panel.transform.DOLocalMove(showPos, 0.5f);
            else
                panel.transform.localPosition = showPos;
        }

        public void AnimateWindowClose()
        {
            if (animate)
                panel.transform.DOLocalMove(hiddenPos, 0.5f);
            else
                panel.transform.localPosition = hiddenPos;
        }
    }
}
